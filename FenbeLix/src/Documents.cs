/*
 * Document families live as subfolders of a root built from the documents folder and the
 * IPdfRasterizer cache directory. Each subfolder holds a label file and PNG pages named by number.
 * List reads each subfolder into an item with 0.png as icon, and ListImages returns the pages in
 * numeric order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Essentials;

/// <summary>
/// Gestion des familles de fiches
/// </summary>
namespace FenbeLix
{
    public class Documents
    {
        private const string META = "meta.txt";
        public string libelle { get; set; }
        public string path { get; set; }
        public string icone { get; set; }

        public static void Save(string path, string libelle)
        {
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            // The label file name is appended directly, so path must end with a separator for List
            // to find the file inside the folder.
            File.WriteAllText(path + META, libelle);
        }

        public static string GetRoot
        {
            get
            {
                return Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments)
                    .AppendPath(DependencyService.Get<IPdfRasterizer>().RasterizationCacheDirectory.ToFolderPath());
            }
        }

        public static void DeleteDocuments(string path)
        {
            foreach (string fileName in Directory.GetFiles(path))
            {
                File.Delete(fileName);
            }
            // Directory.Delete is not recursive: a subfolder left inside makes it throw.
            Directory.Delete(path);
        }

        public static ObservableCollection<Documents> List()
        {
            string root = GetRoot;
            // Returns null, not an empty collection, when the root does not exist.
            if (!Directory.Exists(root)) return null;
            List<Documents> lstDocs = new List<Documents>();
            foreach (string dir in Directory.GetDirectories(root))
            {
                Documents doc = new Documents();
                string mp = dir + "/" + META;
                string img = dir + "/0.png";
                doc.path = dir;
                if (File.Exists(mp))
                    doc.libelle = File.ReadAllText(mp);
                if (File.Exists(img))
                    doc.icone = img;
                lstDocs.Add(doc);
            }
            return new ObservableCollection<Documents>(lstDocs);
        }

        public List<string> ListImages()
        {
            // Every PNG name must be an integer or Convert.ToInt32 throws; the order is numeric,
            // so 10.png follows 2.png.
            return Directory.GetFiles(path, "*.png").ToList().OrderBy(c => Convert.ToInt32(Path.GetFileNameWithoutExtension(c))).ToList();
        }


    }
}
