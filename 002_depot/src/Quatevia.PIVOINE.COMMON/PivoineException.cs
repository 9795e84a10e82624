using System;

namespace Quatevia.PIVOINE.COMMON
{
    /// <summary>
    /// Erreur d'un traitement PIVOINE ; ses appelants nomment l'étape où elle s'est produite (ou), gardée dans Source.
    /// </summary>
    public class PivoineException : Exception
    {
        /// <summary>
        /// Source holds the step name passed by the caller, not the throwing assembly.
        /// </summary>
        public PivoineException(string message, Exception inner, string ou)
            : base(message, inner)
        {
            Source = ou;
        }
    }
}
