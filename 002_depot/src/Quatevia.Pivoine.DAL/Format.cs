using System.Data;

namespace Quatevia.Pivoine.DAL
{
    /// <summary>
    /// Une colonne à insérer : son nom (le paramètre @Nom de la requête), sa longueur
    /// dans un fichier à longueur fixe, son type, et s'il faut ôter ses blancs.
    /// </summary>
    public class Format
    {
        private string _nom;
        private int _longueur;
        private DbType _type;
        private bool _trim;

        public Format(string nom, int longueur, DbType type)
            : this(nom, longueur, type, false)
        {
        }

        public Format(string nom, int longueur, DbType type, bool trim)
        {
            _nom = nom;
            _longueur = longueur;
            _type = type;
            _trim = trim;
        }

        public string Nom { get { return _nom; } }
        public int Longueur { get { return _longueur; } }
        public DbType Type { get { return _type; } }
        public bool Trim { get { return _trim; } }
    }
}
