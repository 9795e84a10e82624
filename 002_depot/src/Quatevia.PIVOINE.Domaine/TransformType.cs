/*
 * Turns rows read from the database into RPS, RPA and VAR objects. Each row is a List<object> with
 * cells in the table's column order, like the rows Selection returns. Cells are taken by fixed
 * index, so the column order of the tables and of any SELECT must match these indexes. The three
 * private helpers convert each cell and map DBNull to an empty string, 0 or default(DateTime).
 */
using System;
using System.Collections.Generic;

namespace Quatevia.PIVOINE.Domaine
{
    /// <summary>
    /// Transforme les lignes lues dans la base (colonnes dans l'ordre des tables RPS, RPA et VAR) en objets
    /// </summary>
    public class TransformType
    {
        public List<RPS> TransformIListEnListRPS(List<List<object>> lignes)
        {
            List<RPS> liste = new List<RPS>();
            // Every row needs at least 34 cells (up to index 33). A shorter row throws
            // ArgumentOutOfRangeException, and no list is returned.
            foreach (List<object> l in lignes)
            {
                RPS rps = new RPS();
                rps.NoBs = Entier(l[0]);
                rps.FinessJur = Texte(l[1]);
                rps.FinessGeo = Texte(l[2]);
                rps.NoFormat = Texte(l[3]);
                rps.Ipp = Texte(l[4]);
                rps.DatNaiss = Date(l[5]);
                rps.Sexe = Texte(l[6]);
                rps.CodPost = Texte(l[7]);
                rps.FormAct = Texte(l[8]);
                rps.NoSej = Texte(l[9]);
                rps.DatEntSej = Date(l[10]);
                rps.ModEnt = Texte(l[11]);
                rps.Prov = Texte(l[12]);
                rps.DatSor = Date(l[13]);
                rps.ModSor = Texte(l[14]);
                rps.Dest = Texte(l[15]);
                // Index 16 is never read because no RPS property takes that column.
                rps.NoSecteur = Texte(l[17]);
                rps.ModLegSoins = Texte(l[18]);
                rps.IndSoressai = Texte(l[19]);
                rps.DateDebSeq = Date(l[20]);
                rps.DateFinSeq = Date(l[21]);
                rps.NbJPres = Entier(l[22]);
                rps.NbEmjPres = Entier(l[23]);
                rps.NbjIsoThera = Entier(l[24]);
                rps.AvQhab = Texte(l[25]);
                rps.AvQLoco = Texte(l[26]);
                rps.AvQAlim = Texte(l[27]);
                rps.AvQConti = Texte(l[28]);
                rps.AvQComport = Texte(l[29]);
                rps.AVQCom = Texte(l[30]);
                rps.IndaCompThera = Texte(l[31]);
                rps.Dp = Texte(l[32]);
                rps.NbDiag = Entier(l[33]);
                liste.Add(rps);
            }
            return liste;
        }

        public List<RPA> TransformIListEnListRPA(List<List<object>> lignes)
        {
            List<RPA> liste = new List<RPA>();
            foreach (List<object> l in lignes)
            {
                RPA rpa = new RPA();
                // Every RPA row needs at least 20 cells (up to index 19).
                rpa.NoBs = Entier(l[0]);
                rpa.FinessJur = Texte(l[1]);
                rpa.FinessGeo = Texte(l[2]);
                rpa.NoFormat = Texte(l[3]);
                rpa.Ipp = Texte(l[4]);
                rpa.DateNaiss = Date(l[5]);
                rpa.Sexe = Texte(l[6]);
                rpa.CodPost = Texte(l[7]);
                rpa.FormAct = Texte(l[8]);
                // Index 9 is never read because no RPA property takes that column.
                rpa.NoSecteur = Texte(l[10]);
                rpa.ModLegSoins = Texte(l[11]);
                rpa.DatAct = Date(l[12]);
                rpa.NaturAct = Texte(l[13]);
                rpa.LieuAct = Texte(l[14]);
                rpa.CatProFint = Texte(l[15]);
                rpa.NbInterv = Entier(l[16]);
                rpa.InactivLib = Texte(l[17]);
                rpa.Dp = Texte(l[18]);
                rpa.NbDiag = Entier(l[19]);
                liste.Add(rpa);
            }
            return liste;
        }

        public List<VAR> TransformIListEnlistVar(List<List<object>> lignes)
        {
            List<VAR> liste = new List<VAR>();
            foreach (List<object> l in lignes)
            {
                VAR v = new VAR();
                // Only the third cell (index 2) is kept, so each row needs at least three cells,
                // and the first two are ignored.
                v.Diag = Texte(l[2]);
                liste.Add(v);
            }
            return liste;
        }

        private static string Texte(object valeur)
        {
            // Convert.ToString gives an empty string for both null and DBNull, so text properties
            // are never null.
            return Convert.ToString(valeur);
        }

        private static int Entier(object valeur)
        {
            // A NULL cell gives 0. A number outside the int range throws OverflowException, and
            // non-numeric text throws FormatException.
            return valeur is DBNull ? 0 : Convert.ToInt32(valeur);
        }

        private static DateTime Date(object valeur)
        {
            // A NULL cell gives default(DateTime). Convert.ToDateTime parses a string cell with
            // the current culture.
            return valeur is DBNull ? default(DateTime) : Convert.ToDateTime(valeur);
        }
    }
}
