/*
 * Describes the fixed-width RPS line as two ordered lists of Fmt, each giving a field name and
 * width. One list covers the fixed part and the other covers each associated-diagnosis line. A
 * field's start is the sum of the widths listed before it, so any change to an entry moves all
 * later fields. The fixed part adds up to 158 characters.
 */
using System.Collections.Generic;

namespace Quatevia.PIVOINE.Domaine
{
    /// <summary>
    /// Format P05 du RPS, chaque enregistrement précédé de son numéro de ligne :
    /// partie fixe, puis une ligne par diagnostic associé.
    /// </summary>
    public class FormatRPS
    {
        private List<Fmt> _lstFormatRPS = new List<Fmt>();
        private List<Fmt> _lstFormatRPSVar = new List<Fmt>();

        public FormatRPS()
        {
            _lstFormatRPS.Add(new Fmt("NumeroLigne", 8));
            _lstFormatRPS.Add(new Fmt("NumeroFinessJuridique", 9));
            _lstFormatRPS.Add(new Fmt("NumeroFinessGeographique", 9));
            _lstFormatRPS.Add(new Fmt("NumeroFormat", 3));
            _lstFormatRPS.Add(new Fmt("Ipp", 20));
            _lstFormatRPS.Add(new Fmt("DateNaissancePatient", 8));
            _lstFormatRPS.Add(new Fmt("SexePatient", 1));
            _lstFormatRPS.Add(new Fmt("CodePostalResidence", 5));
            _lstFormatRPS.Add(new Fmt("FormeActivite", 2));
            // NumeroSejour follows the patient fields shared with the RAA layout and starts at
            // offset 65 (8+9+9+3+20+8+1+5+2).
            _lstFormatRPS.Add(new Fmt("NumeroSejour", 20));
            _lstFormatRPS.Add(new Fmt("DateEntreeSejour", 8));
            // Mode of entry and provenance share one 2-character field here, as do mode of exit
            // and destination two lines below. The RPS class keeps each of these as a separate
            // property.
            _lstFormatRPS.Add(new Fmt("ModeEntreeProvenanceSejour", 2));
            _lstFormatRPS.Add(new Fmt("DateSortieSejour", 8));
            _lstFormatRPS.Add(new Fmt("ModeSortieDestinationSejour", 2));
            _lstFormatRPS.Add(new Fmt("NumeroUniteMedical", 4));
            _lstFormatRPS.Add(new Fmt("NumeroSecteurDispositifIntersectoriel", 5));
            _lstFormatRPS.Add(new Fmt("ModeLegalSoins", 1));
            _lstFormatRPS.Add(new Fmt("IndicateurSequence", 1));
            _lstFormatRPS.Add(new Fmt("DateDebutSequence", 8));
            _lstFormatRPS.Add(new Fmt("DateFinSequence", 8));
            _lstFormatRPS.Add(new Fmt("NombreJourPresence", 3));
            _lstFormatRPS.Add(new Fmt("NombreDemiJourneePresence", 3));
            _lstFormatRPS.Add(new Fmt("NombreJourIsolementTherapeutique", 3));
            // The six dependence scores are one character each and take offsets 141 to 146.
            _lstFormatRPS.Add(new Fmt("ScoreDependanceHabillage", 1));
            _lstFormatRPS.Add(new Fmt("ScoreDependanceDeplacement", 1));
            _lstFormatRPS.Add(new Fmt("ScoreDependanceAlimentation", 1));
            _lstFormatRPS.Add(new Fmt("ScoreDependanceContinence", 1));
            _lstFormatRPS.Add(new Fmt("ScoreDependanceComportement", 1));
            _lstFormatRPS.Add(new Fmt("ScoreDependanceCommunication", 1));
            _lstFormatRPS.Add(new Fmt("IndicateurAccompagnementTherapeutique", 1));
            _lstFormatRPS.Add(new Fmt("DPMotifPecPrincipal", 8));
            _lstFormatRPS.Add(new Fmt("NombreDiagnosticFacteurAssocie", 2));

            _lstFormatRPSVar.Add(new Fmt("NumeroLigne", 8));
            _lstFormatRPSVar.Add(new Fmt("NumeroOrdre", 2));
            _lstFormatRPSVar.Add(new Fmt("Das", 8));
        }

        public List<Fmt> LstFormatRPS { get { return _lstFormatRPS; } }
        public List<Fmt> LstFormatRPSVar { get { return _lstFormatRPSVar; } }
    }
}
