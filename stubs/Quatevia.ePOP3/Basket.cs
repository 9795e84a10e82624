// Bouchon (stand-in) du client ePOP de la plate-forme e-PMSI, serveur qu'on ne peut pas avoir ici.
// Basket : un panier de fichiers à transmettre, et la signature de cette version du client ePOP
// (empreinte MD5 de "ePOP " + la version de cet assemblage, calculée).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Quatevia.ePOP3
{
    /// <summary>
    /// Panier de fichiers à transmettre à la plate-forme e-PMSI
    /// </summary>
    public class Basket
    {
        private readonly List<string> _files = new List<string>();

        public Basket(string name)
        {
        }

        /// <summary>Chemins des fichiers du panier, dans l'ordre où ils ont été ajoutés</summary>
        public IList<string> Files
        {
            get { return _files.AsReadOnly(); }
        }

        /// <summary>Ajoute un fichier au panier</summary>
        public void AddFile(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("Le chemin du fichier à ajouter au panier est vide.", "path");
            }
            _files.Add(path);
        }

        /// <summary>
        /// Signature de cette version du client ePOP : MD5 en hexadécimal de "ePOP " + version de l'assemblage
        /// </summary>
        public static string CalculateEpopSigning()
        {
            string version = typeof(Basket).Assembly.GetName().Version.ToString();
            return Md5Hex(Encoding.UTF8.GetBytes("ePOP " + version));
        }

        internal static string Md5Hex(byte[] data)
        {
            StringBuilder hex = new StringBuilder();
            using (MD5 md5 = MD5.Create())
            {
                foreach (byte b in md5.ComputeHash(data))
                {
                    hex.Append(b.ToString("X2"));
                }
            }
            return hex.ToString();
        }
    }
}
