/*
 * Describes the fixed-width RAA line as two ordered lists of Fmt, each giving a field name and
 * width. One list covers the fixed part and the other covers each associated-diagnosis line. A
 * field's start is the sum of the widths listed before it, so reordering or resizing an entry
 * shifts every later field.
 */
using System.Collections.Generic;

namespace Quatevia.PIVOINE.Domaine
{
    /// <summary>
    /// Format P07 du RAA, chaque enregistrement précédé de son numéro de ligne :
    /// partie fixe, puis une ligne par diagnostic associé.
    /// </summary>
    public class FormatRPA
    {
        private List<Fmt> _lstFormatRPA = new List<Fmt>();
        private List<Fmt> _lstFormatRPAVar = new List<Fmt>();

        public FormatRPA()
        {
            // The fixed part totals 8+9+9+3+20+8+1+5+2+4+5+1+8+1+3+1+1+1+8+1 = 99 characters. For
            // example, DateActe starts at offset 75.
            _lstFormatRPA.Add(new Fmt("NumeroLigne", 8));
            _lstFormatRPA.Add(new Fmt("NumeroFinessJuridique", 9));
            _lstFormatRPA.Add(new Fmt("NumeroFinessGeographique", 9));
            _lstFormatRPA.Add(new Fmt("NumeroFormat", 3));
            _lstFormatRPA.Add(new Fmt("Ipp", 20));
            _lstFormatRPA.Add(new Fmt("DateNaissancePatient", 8));
            _lstFormatRPA.Add(new Fmt("SexePatient", 1));
            _lstFormatRPA.Add(new Fmt("CodePostalResidence", 5));
            _lstFormatRPA.Add(new Fmt("FormeActivite", 2));
            _lstFormatRPA.Add(new Fmt("NumeroUniteMedical", 4));
            _lstFormatRPA.Add(new Fmt("NumeroSecteurDispositifIntersectoriel", 5));
            _lstFormatRPA.Add(new Fmt("ModeLegalSoins", 1));
            _lstFormatRPA.Add(new Fmt("DateActe", 8));
            _lstFormatRPA.Add(new Fmt("NatureActe", 1));
            _lstFormatRPA.Add(new Fmt("LieuActe", 3));
            _lstFormatRPA.Add(new Fmt("CategorieProfessionnelleIntervenant", 1));
            _lstFormatRPA.Add(new Fmt("NombreIntervenant", 1));
            _lstFormatRPA.Add(new Fmt("IndicateurActiviteLiberale", 1));
            _lstFormatRPA.Add(new Fmt("DpMotifPecPrincipal", 8));
            // This count is a single character, so a record can announce at most 9 associated
            // diagnoses.
            _lstFormatRPA.Add(new Fmt("NombreDiagnosticFacteurAssocie", 1));

            // Each associated-diagnosis line is 8+1+8 = 17 characters: the line number, a
            // one-digit order number, then the 8-character diagnosis code.
            _lstFormatRPAVar.Add(new Fmt("NumeroLigne", 8));
            _lstFormatRPAVar.Add(new Fmt("NumeroOrdre", 1));
            _lstFormatRPAVar.Add(new Fmt("Das", 8));
        }

        public List<Fmt> LstFormatRPA { get { return _lstFormatRPA; } }
        public List<Fmt> LstFormatRPAVar { get { return _lstFormatRPAVar; } }
    }
}
