// Bouchon (stand-in) du client ePOP de la plate-forme e-PMSI, serveur qu'on ne peut pas avoir ici.
// ClientTransmitter : au lieu d'envoyer le panier sur le réseau, dépose ses fichiers dans le dossier
// local DossierDepot, chacun avec un fichier de signature <nom>.sig (son MD5 en hexadécimal),
// comme la plate-forme les recevrait.
using System;
using System.IO;

namespace Quatevia.ePOP3.Interface.Client
{
    /// <summary>
    /// Transmission d'un panier à la plate-forme e-PMSI (ici : dépôt dans un dossier local)
    /// </summary>
    public class ClientTransmitter
    {
        public static void TransmitBasket(Basket basket, EPOPClientConfiguration configuration)
        {
            if (basket == null)
            {
                throw new ArgumentNullException("basket", "Aucun panier à transmettre.");
            }
            if (configuration == null || string.IsNullOrEmpty(configuration.DossierDepot))
            {
                throw new Exception("Le dossier de dépôt e-PMSI n'est pas paramétré : il se saisit dans l'écran de paramétrage ouvert au premier démarrage de PIVOINE, tant que epop.config (à côté de PIVOINE.exe) n'existe pas.");
            }
            foreach (string fichier in basket.Files)
            {
                if (!File.Exists(fichier))
                {
                    throw new FileNotFoundException("Le fichier à transmettre est introuvable : " + fichier, fichier);
                }
            }

            Directory.CreateDirectory(configuration.DossierDepot);
            foreach (string fichier in basket.Files)
            {
                string nom = Path.GetFileName(fichier);
                string cible = Path.Combine(configuration.DossierDepot, nom);
                File.Copy(fichier, cible, true);
                File.WriteAllText(cible + ".sig", Basket.Md5Hex(File.ReadAllBytes(cible)));
            }
        }
    }
}
