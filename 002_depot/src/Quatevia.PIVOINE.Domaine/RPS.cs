/*
 * Plain holder for one RPS sequence read back from the database, filled by TransformType from a
 * row whose cells follow the table's column order. When the cell is NULL, int properties get 0 and
 * DateTime properties get default(DateTime), so an empty date and a real value cannot be told
 * apart afterwards.
 */
using System;

namespace Quatevia.PIVOINE.Domaine
{
    /// <summary>
    /// Une séquence d'hospitalisation (enregistrement RPS) lue dans la base
    /// </summary>
    public class RPS
    {
        public int NoBs { get; set; }
        public string FinessJur { get; set; }
        public string FinessGeo { get; set; }
        public string NoFormat { get; set; }
        public string Ipp { get; set; }
        public DateTime DatNaiss { get; set; }
        public string Sexe { get; set; }
        public string CodPost { get; set; }
        public string FormAct { get; set; }
        public string NoSej { get; set; }
        public DateTime DatEntSej { get; set; }
        /// <summary>
        /// ModEnt and Prov come from separate cells (indexes 11 and 12), although the RPS file
        /// layout packs them into one 2-character field. ModSor and Dest work the same way.
        /// </summary>
        public string ModEnt { get; set; }
        public string Prov { get; set; }
        public DateTime DatSor { get; set; }
        public string ModSor { get; set; }
        public string Dest { get; set; }
        public string NoSecteur { get; set; }
        public string ModLegSoins { get; set; }
        public string IndSoressai { get; set; }
        public DateTime DateDebSeq { get; set; }
        public DateTime DateFinSeq { get; set; }
        /// <summary>
        /// The three day counts are ints, so a NULL cell reads as 0 days.
        /// </summary>
        public int NbJPres { get; set; }
        public int NbEmjPres { get; set; }
        public int NbjIsoThera { get; set; }
        public string AvQhab { get; set; }
        public string AvQLoco { get; set; }
        public string AvQAlim { get; set; }
        public string AvQConti { get; set; }
        public string AvQComport { get; set; }
        public string AVQCom { get; set; }
        public string IndaCompThera { get; set; }
        public string Dp { get; set; }
        /// <summary>
        /// NbDiag only counts the associated diagnoses. The codes themselves come through
        /// TransformIListEnlistVar.
        /// </summary>
        public int NbDiag { get; set; }
    }
}
