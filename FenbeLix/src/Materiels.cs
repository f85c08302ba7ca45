/*
 * Equipment items are kept as one text file each in the materiels folder of the documents
 * directory, named by serial number and holding the label. List reads every file there back into
 * items, Save writes an item's label to its serial-named file, and Delete removes a file by path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;
using Xamarin.Essentials;

/// <summary>
/// Gestion des familles de fiches
/// </summary>
namespace FenbeLix
{
    public class Materiels 
    {
        public string libelle { get; set; }
        public string serial { get; set; }
        public string path { get; set; }
        /// <summary>
        /// Display text built by List, e.g. label Drone and serial 42 give "Drone n° de série 42";
        /// it is never saved.
        /// </summary>
        public string Libelle { get; set; }

        public static string GetRoot
        {
            get
            {
                // The getter creates the folder when missing, on every access.
                string path = Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments).AppendPath("/materiels");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                return path;
            }
        }
        public static ObservableCollection<Materiels> List()
        {
            List<Materiels> materiel = new List<Materiels>();
            foreach (string file in Directory.GetFiles(GetRoot))
            {
                Materiels item = new Materiels();
                string libelle = File.ReadAllText(file);
                item.libelle = libelle;
                // Any file in the folder counts, whatever its extension; the serial is its name
                // without extension.
                item.serial = System.IO.Path.GetFileNameWithoutExtension(file);
                item.path = file;
                item.Libelle = $"{item.libelle} n° de série {item.serial}";
                materiel.Add(item);
            }
            return new ObservableCollection<Materiels>(materiel);
        }

        public static void Delete(string path)
        {
            File.Delete(path);
        }

        public string FileName
        {
            get
            {
                return GetRoot + "/" + serial + ".txt";
            }
        }

        public void Save()
        {
            File.WriteAllText(FileName, libelle);
        }

    }

}
