namespace Quatevia.PIVOINE.Domaine
{
    /// <summary>
    /// Un diagnostic associé d'un enregistrement RPS ou RAA
    /// </summary>
    public class VAR
    {
        public string Diag { get; set; }
    }
}
