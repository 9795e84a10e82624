/*
 * Plain holder for one RAA act read back from the database, filled by TransformType. When the cell
 * is NULL, int properties get 0 and DateTime properties get default(DateTime), so those values
 * look the same as stored zeros.
 */
using System;

namespace Quatevia.PIVOINE.Domaine
{
    /// <summary>
    /// Un acte ambulatoire (enregistrement RAA) lu dans la base
    /// </summary>
    public class RPA
    {
        public int NoBs { get; set; }
        public string FinessJur { get; set; }
        public string FinessGeo { get; set; }
        public string NoFormat { get; set; }
        public string Ipp { get; set; }
        public DateTime DateNaiss { get; set; }
        public string Sexe { get; set; }
        public string CodPost { get; set; }
        public string FormAct { get; set; }
        public string NoSecteur { get; set; }
        public string ModLegSoins { get; set; }
        public DateTime DatAct { get; set; }
        public string NaturAct { get; set; }
        public string LieuAct { get; set; }
        public string CatProFint { get; set; }
        public int NbInterv { get; set; }
        public string InactivLib { get; set; }
        public string Dp { get; set; }
        /// <summary>
        /// NbDiag only counts the associated diagnoses. TransformType builds the diagnoses
        /// themselves as separate VAR objects from other rows.
        /// </summary>
        public int NbDiag { get; set; }
    }
}
