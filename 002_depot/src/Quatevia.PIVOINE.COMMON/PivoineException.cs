using System;

namespace Quatevia.PIVOINE.COMMON
{
    /// <summary>
    /// Erreur d'un traitement PIVOINE, avec l'étape où elle s'est produite.
    /// </summary>
    public class PivoineException : Exception
    {
        private string _ou;

        public PivoineException(string message, Exception inner, string ou)
            : base(message, inner)
        {
            _ou = ou;
        }

        /// <summary>
        /// Etape du traitement où l'erreur s'est produite
        /// </summary>
        public string Ou
        {
            get { return _ou; }
        }
    }
}
