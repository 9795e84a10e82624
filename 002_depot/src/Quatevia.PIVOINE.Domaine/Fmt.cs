namespace Quatevia.PIVOINE.Domaine
{
    /// <summary>
    /// Un champ d'un enregistrement à longueur fixe : son nom et sa taille
    /// </summary>
    public class Fmt
    {
        private string _nom;
        private int _taille;

        public Fmt(string nom, int taille)
        {
            _nom = nom;
            _taille = taille;
        }

        public string Nom { get { return _nom; } }
        public int Taille { get { return _taille; } }
    }
}
