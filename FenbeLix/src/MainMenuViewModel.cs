/*
 * Builds the side-menu entries and turns a selected entry into navigation. Each entry either runs
 * an action or creates a page. A created page is wrapped in a NavigationPage and either pushed
 * modally through the INavigation or handed to the root callback. The menu list is rebuilt on
 * every read of MainMenuEntries and on culture change, and its contents depend on whether
 * Settings.PseudoID is non-zero. The constructor reads MainMenuEntries before selecting anything,
 * since the first-run start entry and GoCarte both index into the menus field that this read
 * fills.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace FenbeLix
{
	public class MainMenuViewModel : ObservableObject
	{
        /// <summary>
        /// Used only for modal pushes; non-modal pages go through root instead.
        /// </summary>
        readonly INavigation navigation;
        readonly Action<Page> root;
		/// <summary>
		/// Filled as a side effect by the MainMenuEntries getter and by InitMenus; index 0 is
		/// always the Carte entry.
		/// </summary>
		private List<MenuEntry> menus;
        /// <summary>
        /// Backing field for MainMenuSelectedItem; reset to null after a handled selection, so
        /// picking the same entry again counts as a change for SetProperty.
        /// </summary>
        private MenuEntry select_menu;
        /// <summary>
        /// Last non-modal entry shown, compared by reference, so a same-named entry from a later
        /// rebuild of the list is not treated as current.
        /// </summary>
        public  MenuEntry courant { get; set; } = null;
        /// <summary>
        /// Cached Carte navigation page, reused on later Carte selections instead of building a new
        /// one.
        /// </summary>
        private NavigationPage carte = null;
        public MainMenuViewModel(INavigation navigation, Action<Page> root) : base(true)
        {
            this.navigation = navigation;
			this.root = root;
            // Reading MainMenuEntries here also fills menus, which the Initialisation page below
            // receives.
            MenuEntry start = MainMenuEntries[0];
            // With no spots the first screen is an Initialisation page built around the Carte
            // entry rather than the Carte itself.
            if (POI.NbSpots == 0)
            {
                start = new MenuEntry { CreatePage = ()=>new Initialisation(this, menus[0]) }; // on ajout pas sinon UXDivers.Grial plante
            }
            // The setter performs the navigation, so the first page appears during construction.
            MainMenuSelectedItem = start; 
        }

        /// <summary>
        /// Each get allocates a fresh list of new entries and overwrites menus; with PseudoID 0 it
        /// holds 11 entries (6 common, 2 account, 3 final), otherwise 13 (6, 4, 3).
        /// </summary>
        public List<MenuEntry> MainMenuEntries
        {
            get
            {
                menus = new List<MenuEntry>();
                menus.Add(new MenuEntry { Name = "Carte",Icon="\ued09", CreatePage = () => new Carte() });
                menus.Add(new MenuEntry { Name = "Les derniers spots", Icon = "\uED1B", CreatePage = () => new LesDerniersSpots() });
                menus.Add(new MenuEntry { Name = "Les spots autour", Icon = "\uED1A", CreatePage = () => new SpotsAround() });
                menus.Add(new MenuEntry { Name = "Mes documents", Icon = "\uEA86", CreatePage = () => new MesDocuments() });
                menus.Add(new MenuEntry { Name = "Mon matériel", Icon = "\uEAB2", CreatePage = () => new MonMateriel() });
                menus.Add(new MenuEntry { Name = "Outils", Icon = "\uEB2A", CreatePage = () => new Outils() });
                // A non-zero PseudoID is treated as a logged-in user.
                if (Settings.PseudoID != 0)
                {
                    menus.Add(new MenuEntry { Name = "Mes spots", Icon = "\uED1B", CreatePage = () => new MesSpots() });
                    menus.Add(new MenuEntry { Name = "Mes spots favoris", Icon = "\uEB1C", CreatePage = () => new MesFavoris() });
                    menus.Add(new MenuEntry { Name = "Mon profil", Icon = "\uEB1F", CreatePage = () => new FichePublicUtilisateurPage(true) });
					menus.Add(new MenuEntry { Name = "Me déconnecter", Icon = "\uECAC", Action = ()=>Deconnexion() });
                }
                else
                {
                    menus.Add(new MenuEntry { Name = "Me connecter", Icon = "\uEAF7", CreatePage = () => new Login(), IsModal = true });
                    menus.Add(new MenuEntry { Name = "Créer un compte", Icon = "\uEDC9", CreatePage = () => new CreationCompte(), IsModal = true });
                }
                menus.Add(new MenuEntry { Name = "Paramètres", Icon = "\uEB2B", CreatePage = () => new Parametres(), IsModal = false });
                menus.Add(new MenuEntry { Name = "Contactez-nous", Icon = "\uEAEB", CreatePage = () => new Contact(), IsModal = true });
                menus.Add(new MenuEntry { Name = "Informations", Icon = "\uEA63", CreatePage = () => new WalkthroughMinimalPage(), IsModal = true });
                return menus;
            }
        }

        /// <summary>
        /// Goes through the setter, so the cached Carte page is reused once it exists.
        /// </summary>
        public void GoCarte()
        {
            MainMenuSelectedItem = menus[0];
        }

        /// <summary>
        /// Write-only; all navigation happens here. For example, choosing "Contactez-nous" pushes a
        /// modal page and leaves courant unchanged, while choosing "Outils" hands the page to root
        /// and makes it courant.
        /// </summary>
        public MenuEntry MainMenuSelectedItem
        {
            set
            {
                if (SetProperty(ref select_menu, value) == true && value != null)
                {
                    // Reselecting the screen already shown does nothing.
                    if (courant == select_menu)
                    {
                        return;
                    }

                    // Action entries such as logout show no page and leave courant as it was.
                    if (select_menu.Action != null)
                    {
                        select_menu = null;
                        value.Action();
                        return;
                    }

                    if (select_menu.Name == "Carte" && carte != null) // probleme quand l'on revient de temps en temps sur la carte, si y a rien dedans le push  provoque une erreur
                    {
                        root(carte);
                    }
                    else
                    {
                        var page = value.CreatePage();
                        NavigationPage navPage = new NavigationPage(page);

                        // PushModalAsync puts the page over the current screen and is not awaited.
                        if (select_menu.IsModal == true)
                        {
                            navigation.PushModalAsync(navPage);
                        }
                        else
                        {
                            root(navPage);
                        }

                        // Only the Carte entry's page is cached.
                        if (select_menu.Name == "Carte")
                        {
                            carte = navPage;
                        }
                    }
                    // A modal entry closes back to the screen under it, which stays current.
                    // Setting select_menu back to null leaves the menu with no highlighted entry
                    // once navigation is done.
                    if (select_menu.IsModal != true)
                        this.courant = select_menu;
                    select_menu = null;
                }
            }
        }

        /// <summary>
        /// Rebuilds menus on a culture change; readers of MainMenuEntries get their own fresh list
        /// anyway.
        /// </summary>
        protected override void OnCultureChanged(CultureInfo culture)
        {
            this.InitMenus();
        }
        private void InitMenus()
        {
            this.menus = new List<MenuEntry>();
			menus.Add(new MenuEntry { Name = "Carte", Icon = "\ued09", CreatePage = () => new Carte() });
			menus.Add(new MenuEntry { Name = "Les derniers spots", Icon = "\uED1B", CreatePage = () => new LesDerniersSpots() });
			menus.Add(new MenuEntry { Name = "Les spots autour", Icon = "\uED1A", CreatePage = () => new SpotsAround() });
			menus.Add(new MenuEntry { Name = "Mes documents", Icon = "\uEA86", CreatePage = () => new MesDocuments() });
			menus.Add(new MenuEntry { Name = "Mon matériel", Icon = "\uEAB2", CreatePage = () => new MonMateriel() });
			menus.Add(new MenuEntry { Name = "Outils", Icon = "\uEB2A", CreatePage = () => new Outils() });
			if (Settings.PseudoID != 0)
			{
				menus.Add(new MenuEntry { Name = "Mes spots", Icon = "\uED1B", CreatePage = () => new MesSpots() });
				menus.Add(new MenuEntry { Name = "Mes spots favoris", Icon = "\uEB1C", CreatePage = () => new MesFavoris() });
				menus.Add(new MenuEntry { Name = "Mon profil", Icon = "\uEB1F", CreatePage = () => new FichePublicUtilisateurPage(true) });
				menus.Add(new MenuEntry { Name = "Me déconnecter", Icon = "\uECAC", Action = () => Deconnexion() });
			}
			else
			{
				menus.Add(new MenuEntry { Name = "Me connecter", Icon = "\uEAF7", CreatePage = () => new Login(), IsModal = true });
				menus.Add(new MenuEntry { Name = "Créer un compte", Icon = "\uEDC9", CreatePage = () => new CreationCompte(), IsModal = true });
			}
			menus.Add(new MenuEntry { Name = "Paramètres", Icon = "\uEB2B", CreatePage = () => new Parametres(), IsModal = false });
			menus.Add(new MenuEntry { Name = "Contactez-nous", Icon = "\uEAEB", CreatePage = () => new Contact(), IsModal = true });
			menus.Add(new MenuEntry { Name = "Informations", Icon = "\uEA63", CreatePage = () => new WalkthroughMinimalPage(), IsModal = true });
		}

		/// <summary>
		/// Returns null when pageType creates something that is not a Page, because of the as cast.
		/// </summary>
		private Page CreatePage(Type pageType)
        {
            return Activator.CreateInstance(pageType) as Page;
        }

        /// <summary>
        /// Clears the stored login and sends a "menu" message with this view model as sender; later
        /// reads of MainMenuEntries then yield the logged-out entries.
        /// </summary>
        private void Deconnexion()
        {
            Settings.PseudoID = 0;
            Settings.Pseudo = "";
			Settings.Email = "";
			MessagingCenter.Send(this, "menu");
        }
	}
}
