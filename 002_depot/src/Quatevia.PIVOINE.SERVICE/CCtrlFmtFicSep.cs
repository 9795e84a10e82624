/*
 * Checks fixed-width records of two kinds, "rps" and "rpa", each with a fixed part and a variable
 * part, and rebuilds each record as a normalized output line. ValidFic drives a run: it reads
 * FileToProcess line by line, passes each line and the error writer to ValidFmtEnr, and copies the
 * rebuilt record left in ResFmt to ResultFile. ValidFmtEnr cuts the line into consecutive slices
 * whose widths come from the FormatRPS or FormatRPA field lists. It checks each slice by field
 * name, writes a line-number and error-code pair to ErrorFile for each failed field, and appends
 * the normalized slice to the output. Several checks read values captured from earlier fields of
 * the same record, so the order of the field lists matters. Postal codes and diagnosis codes are
 * looked up in table files under ReferenceDir through AnoPsy and CustomFunction.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Quatevia.PIVOINE.Domaine;

namespace Quatevia.PIVOINE.SERVICE
{
    /// <summary>
    /// Holds the paths and counters of a validation run. NbLu, NbOK and NbKO are only ever
    /// incremented here, so they keep growing across ValidFic calls on the same instance unless the
    /// caller resets them through their setters.
    /// </summary>
    public class CCtrlFmtFicSep
    {
        private string sLibelle = "";
        private string sCodeFmt = "";
        private string filetoprocess = string.Empty;
        private string logfile = string.Empty;
        private string filefmtdesc = string.Empty;
        private string resultfile = string.Empty;
        private string errlstfile = string.Empty;
        private string referencedir = string.Empty;
        /// <summary>
        /// Cleared at the start of every ValidFmtEnr call.
        /// </summary>
        private string sMsgErr = "";
        /// <summary>
        /// Has two roles. During ValidFmtEnr it holds the normalized value of the field being
        /// checked, which is then appended to the output builder. After the method returns it holds
        /// the whole rebuilt record, which ValidFic writes to the result file.
        /// </summary>
        private string sResFmt = "";
        /// <summary>
        /// Created once in the constructor and shared by every record of the run for the date check
        /// (CtlDatePsy) and the diagnosis lookup (ExistDiag). FreeRes passes its release call
        /// through.
        /// </summary>
        private CustomFunction cf;
        private int iTailleEnr = 0;
        /// <summary>
        /// Count of lines read by ValidFic; the next two count lines that ValidFmtEnr accepted and
        /// rejected.
        /// </summary>
        private int nblu;
        private int nbok;
        private int nbko;

        #region Accesseurs
        public string Libelle
        {
            set { sLibelle = value; }
            get { return sLibelle; }
        }

        public string CodeFmt
        {
            set { sCodeFmt = value; }
            get { return sCodeFmt; }
        }

        public int TailleEnr
        {
            set { iTailleEnr = value; }
            get { return iTailleEnr; }
        }

        /// <summary>
        /// Path of the input file. ValidFic throws FileNotFoundException before opening anything if
        /// this file does not exist.
        /// </summary>
        public string FileToProcess
        {
            set { filetoprocess = value; }
            get { return filetoprocess; }
        }

        public string LogFile
        {
            set { logfile = value; }
            get { return logfile; }
        }

        public string FileFormatDescription
        {
            set { filefmtdesc = value; }
            get { return filefmtdesc; }
        }

        /// <summary>
        /// Each rebuilt record is written here, one per line. ValidFic opens it without append, so
        /// an existing file is overwritten.
        /// </summary>
        public string ResultFile
        {
            set { resultfile = value; }
            get { return resultfile; }
        }

        /// <summary>
        /// Receives one "first 8 characters of record|error code" line per failed field. It is also
        /// overwritten at the start of each ValidFic run.
        /// </summary>
        public string ErrorFile
        {
            set { errlstfile = value; }
            get { return errlstfile; }
        }

        /// <summary>
        /// Directory joined with a backslash to the names "codegeog.tab" and "cim10psy.tab" for the
        /// postal-code and diagnosis lookups.
        /// </summary>
        public string ReferenceDir
        {
            set { referencedir = value; }
            get { return referencedir; }
        }
        public string MsgErr
        {
            set { sMsgErr = value; }
            get { return sMsgErr; }
        }
        /// <summary>
        /// Read by ValidFic right after each ValidFmtEnr call, so it must hold the full output
        /// record at that point, not the last field.
        /// </summary>
        public string ResFmt
        {
            set { sResFmt = value; }
            get { return sResFmt; }
        }

        public int NbLu
        {
            set { nblu = value; }
            get { return nblu; }
        }
        public int NbOK
        {
            set { nbok = value; }
            get { return nbok; }
        }
        public int NbKO
        {
            set { nbko = value; }
            get { return nbko; }
        }
        #endregion

        /// <summary>
        /// The null test always succeeds in a fresh instance, so every object gets its own
        /// CustomFunction.
        /// </summary>
        public CCtrlFmtFicSep()
        {
            if (cf == null)
            {
                cf = new CustomFunction();
            }
        }


        /// <summary>
        /// Delegates to CustomFunction.FreeRes. It must not be called before the last ValidFic or
        /// ValidFmtEnr call that needs cf.
        /// </summary>
        public void FreeRes()
        {
            cf.FreeRes();
        }
        /************************************************/
        public bool ValidFmtEnr(string sEnrFic,StreamWriter swErr,string type, string partie)
        {
            // Validates one record of the given type ("rps" or "rpa") and part ("fixe" or "var"),
            // and builds the normalized record in sEnrSortie. indexDebSousChaine is the running
            // offset of the current field. NbJourPresence is captured from its own field so that
            // the isolation-day check later in the same record can compare against it. Because
            // both are locals, they start at 0 for every record.
            int indexDebSousChaine = 0, NbJourPresence = 0;
            // Error code of the current field. The code is assigned per case and then survives
            // into the next field. Cases that never assign it (for example NumeroLigne in the RPS
            // lists) report whatever code is still set, which is an empty string on the first
            // field of a call.
            string sNumErr = string.Empty;
            // bRes keeps its initial value and is never reassigned in this method. The method
            // therefore returns true or throws, and field failures surface only as lines written
            // to swErr.
            bool bRes = true;
            StringBuilder sEnrSortie = new StringBuilder();
            // This only sets the initial capacity; the builder still grows if the concatenated
            // fields exceed 1024 characters.
            sEnrSortie.EnsureCapacity(1024);
            

            MsgErr = string.Empty;
            try
            {
                // type and partie are compared exactly and case-sensitively. Any other value skips
                // every branch, so ResFmt ends up as an empty string and the method still returns
                // true.
                if (type == "rps")
                {

                        // A new format description is built for every record. Its LstFormatRPS and
                        // LstFormatRPSVar lists give the name and width (Taille) of each field in
                        // record order.
                        FormatRPS formatrps = new FormatRPS();
                    if (partie == "fixe")
                    {

                        // These hold values from earlier fields that later fields depend on.
                        // DateSortie is used by ModeSortieDestinationSejour, FormeActivite by the
                        // sector, legal-care-mode and isolation checks, DateNaissance by the
                        // entry-date check, and isddn by the legal-care-mode check.
                        string DateSortie = string.Empty;
                        string FormeActivite = string.Empty;
                        DateTime DateNaissance = new DateTime();
                        int iPosErr = 0;
                        bool isddn = false;
                        // Fields are consumed strictly left to right. Each field's width is added
                        // to the offset after it is checked, so the sum of the widths must not
                        // exceed the line length.
                        foreach (Fmt champ in formatrps.LstFormatRPS)
                        {
                            // Substring throws ArgumentOutOfRangeException when the line is
                            // shorter than the current offset plus the width. The outer catch
                            // rethrows that exception, which ends the record and the whole
                            // ValidFic run.
                            string sSousChaine = sEnrFic.Substring(indexDebSousChaine, champ.Taille);                            ;
                            //PASSAGE EN MAJUSCULES
                            sSousChaine = sSousChaine.ToUpper();     

                            // Each field starts as failed. Only a case that sets IsEnrCtl to true
                            // keeps the field out of the error file.
                            bool IsEnrCtl = false;
                            string msgerr = string.Empty;
                            // Every field name in the list needs a matching case here. Without
                            // one, ResFmt and sNumErr keep the previous field's values, so that
                            // value is appended to the output a second time and the field is
                            // reported with the previous code.
                            switch (champ.Nom)
                            {
                                // The value is right-aligned to the field width in the output. It
                                // passes only as exactly eight digits after trimming.
                                case "NumeroLigne":
                                    sSousChaine = sSousChaine.Trim();
                                    ResFmt = sSousChaine.PadLeft(champ.Taille);
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^\d{8}$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                // In this method a code ending in ".0" marks a blank field, ".1" a
                                // bad format, and ".2" or ".3" a failed cross-field rule.
                                case "NumeroFinessGeographique":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        sNumErr = "1.0";
                                        IsEnrCtl = false;
                                        break;
                                    }                                    
                                    sNumErr = "1.1";
                                    // Nine characters: two digits or "2A"/"2B", then seven digits.
                                    // For example "2A1234567" and "131234567" pass, while
                                    // "1312345" (too short) and "2C1234567" fail.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^(\d{2}|[2][AB])\d{7}$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "NumeroFinessJuridique":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        sNumErr = "2.0";
                                        IsEnrCtl = false;
                                        break;
                                    }
                                    sNumErr = "2.1";
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^(\d{2}|[2][AB])\d{7}$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "NumeroFormat":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        sNumErr = "3.0";
                                        IsEnrCtl = false;
                                        break;
                                    }
                                    sNumErr = "3.1";
                                    // The trimmed emptiness test has already passed, and only the
                                    // exact upper-cased value "P05" is accepted.
                                    IsEnrCtl = sSousChaine == "P05";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                // The value is trimmed and then left-aligned with spaces to the
                                // field width, so leading spaces in the input are removed from the
                                // output.
                                case "Ipp":
                                    sSousChaine = sSousChaine.Trim();
                                    ResFmt= sSousChaine.PadRight(champ.Taille);
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "4.0";
                                        break;
                                    }

                                    // The pattern is applied to the padded value, not the trimmed
                                    // one. It can match only when the field width is 20 or less,
                                    // and the allowed characters are digits, capital letters,
                                    // space and hyphen.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(ResFmt, @"^[0-9A-Z -]{0,20}$");
                                    sNumErr = "4.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "DateNaissancePatient":
                                    ResFmt = sSousChaine;
                                    // The birth date is reset for each record. It stays at the
                                    // DateTime default when the field is blank or fails
                                    // CtlDatePsy, and that default later disables the entry-date
                                    // comparison.
                                    DateNaissance = new DateTime();
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "5.0";
                                        break;
                                    }
                                    IsEnrCtl = cf.CtlDatePsy(sSousChaine);
                                    if (IsEnrCtl)
                                    {
                                        // The field is read as DDMMYYYY: characters 0-1 are the
                                        // day, 2-3 the month and 4-7 the year. For example
                                        // "15031980" becomes 15 March 1980. This runs only after
                                        // CtlDatePsy has accepted the text.
                                        DateNaissance = new DateTime(Convert.ToInt32(sSousChaine.Substring(4, 4))
                                            , Convert.ToInt32(sSousChaine.Substring(2, 2))
                                            , Convert.ToInt32(sSousChaine.Substring(0, 2)));
                                    }
                                    sNumErr = "5.1";

                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" incorrect";
                                    break;
                                case "SexePatient":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "6.0";
                                        break;
                                    }
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^[12]$");
                                    sNumErr = "6.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "CodePostalResidence":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "7.0";
                                        break;
                                    }
                                    // Five characters: two digits or "2A"/"2B", then three digits,
                                    // such as "75011" or "2B200". The table lookup runs only when
                                    // this shape matches.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^(\d{2}|[2][AB])\d{3}$");
                                    if (IsEnrCtl)
                                    {
                                        AnoPsy anopsy = new AnoPsy();
                                        // A new AnoPsy is created for each record, and the
                                        // geographic table file is read from ReferenceDir. The
                                        // result of Verif_CP replaces the shape check result.
                                        IsEnrCtl = anopsy.Verif_CP(ReferenceDir + @"\codegeog.tab", sSousChaine);
                                    }
                                    sNumErr = "7.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "FormeActivite":
                                    ResFmt = sSousChaine;
                                    // The raw two-character value is kept, even when it is
                                    // invalid, for the later
                                    // NumeroSecteurDispositifIntersectoriel, ModeLegalSoins and
                                    // NombreJourIsolementTherapeutique checks.
                                    FormeActivite = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "8.0";
                                        break;
                                    }

                                    // Accepts a digit from 1 to 7 written as " 1", "01" or "1 ",
                                    // and the two-digit codes 20, 21 and 22. For example "3 "
                                    // passes, while "08" and "23" fail.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^([ 0][1-7]|[1-7][ ]|20|21|22)$");
                                    FormeActivite = sSousChaine;
                                    sNumErr = "8.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "NumeroSejour":
                                    ResFmt = sSousChaine;
                                    // There is no blank check, so a field of 20 spaces passes. The
                                    // value must be exactly 20 characters long, so a field of any
                                    // other width always fails here.
                                    IsEnrCtl = Regex.IsMatch(sSousChaine, @"^[0-9A-Z- ]{20}$");
                                    sNumErr = "9.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "DateEntreeSejour":
                                    ResFmt = sSousChaine;
                                    // This date is local to the case and is only compared to the
                                    // birth date captured earlier in the same record.
                                    DateTime DateEntreeSejour = new DateTime();
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "10.0";
                                        break;
                                    }
                                    try
                                    {
                                        // This parse only tests validity and its result is
                                        // discarded. DateTime.Parse reads the "dd/MM/yyyy" text
                                        // with the thread's current culture, so acceptance depends
                                        // on that culture's day and month order. A slice too short
                                        // for Substring also lands in the catch and fails the
                                        // field.
                                        DateTime.Parse(sSousChaine.Substring(0, 2) + "/" + sSousChaine.Substring(2, 2) + "/" + sSousChaine.Substring(4, 4));


                                        // The date is then built explicitly as year, month, day
                                        // from the DDMMYYYY slice, independent of culture.
                                        DateEntreeSejour = new DateTime(Convert.ToInt32(sSousChaine.Substring(4, 4))
                                        , Convert.ToInt32(sSousChaine.Substring(2, 2))
                                        , Convert.ToInt32(sSousChaine.Substring(0, 2)));
                                        IsEnrCtl = true;
                                    }
                                    catch
                                    {
                                        IsEnrCtl = false;
                                    }
                                    sNumErr = "10.1";
                                    if (IsEnrCtl)
                                    {
                                        // The comparison runs only when a valid birth date was
                                        // captured earlier in the record. If the birth field came
                                        // later in the list or was invalid, only the format is
                                        // checked.
                                        if (DateNaissance != new DateTime())
                                        {
                                            // The entry date must not be earlier than the birth
                                            // date, and the same day is allowed. With a birth date
                                            // of "15031980", the entry date "14031980" fails with
                                            // code 10.2 while "15031980" passes.
                                            IsEnrCtl = DateEntreeSejour.CompareTo(DateNaissance) >= 0;
                                            sNumErr = "10.2";
                                        }
                                    }
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas au bon format.";
                                    break;
                                case "ModeEntreeProvenanceSejour":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "11.0";
                                        break;
                                    }
                                    // Two characters: 6 or 7 followed by 1, 2, 3, 4 or 6, or 8
                                    // followed by 5, 7 or a space. For example "64" and "8 " pass,
                                    // while "65" and "86" fail.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^([67][12346]|[8][57 ])$");
                                    sNumErr = "11.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "DateSortieSejour":
                                    ResFmt = sSousChaine;
                                    // The raw value is stored before validation. Even an
                                    // unparsable non-blank exit date therefore counts as present
                                    // for the exit-mode rule that follows.
                                    DateSortie = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        // An empty exit date is accepted. sNumErr is not updated
                                        // here and keeps the previous field's code.
                                        IsEnrCtl = true;
                                        break;
                                    }
                                    try
                                    {
                                        DateTime.Parse(sSousChaine.Substring(0, 2) + "/" + sSousChaine.Substring(2, 2) + "/" + sSousChaine.Substring(4, 4));
                                        DateSortie = sSousChaine;
                                        IsEnrCtl = true;
                                    }
                                    catch
                                    {
                                        IsEnrCtl = false;
                                    }
                                    sNumErr = "12.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "ModeSortieDestinationSejour":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        // A blank exit mode is accepted only when the exit date
                                        // was also blank. If a date was given, a missing exit mode
                                        // fails with code 13.0.
                                        if (string.IsNullOrEmpty(DateSortie.Trim()))
                                        {
                                            IsEnrCtl = true;
                                            break;
                                        }
                                        IsEnrCtl = false;
                                        sNumErr = "13.0";
                                        break;
                                    }

                                    // Accepts 6 or 7 followed by 1, 2, 3, 4 or 6, "87", "8 ", "4 "
                                    // and "9 ". Two spaces would also match, but a blank field
                                    // never reaches this line.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^([67][12346]|[8][7 ]|[49 ][ ])$");
                                    sNumErr = "13.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "NumeroUniteMedical":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "14.0";
                                        break;
                                    }
                                    // Four letters, digits or spaces. The lowercase range has no
                                    // effect here because the slice has already been upper-cased.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^[0-9A-Za-z ]{4}$");
                                    sNumErr = "14.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "NumeroSecteurDispositifIntersectoriel": 
                                    
                                    ResFmt = sSousChaine;
                                    sNumErr = "15.1";
                                    // Five characters, in one of three forms: a department (two
                                    // digits or "2A"/"2B"), one of G, I, P or Z, and two letters,
                                    // digits or spaces, as in "75G01"; five spaces; or a
                                    // department followed by "D00", as in "2BD00".
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^(((\d{2}|[2][AB])[GIPZ][0-9A-Z ]{2})|([ ]{5})|((\d{2}|[2][AB])D00))$");
                                    // The third character decides whether the sector is of the D
                                    // form, whether or not the pattern matched. Substring throws
                                    // when the field is shorter than three characters, and that
                                    // exception leaves through the outer catch.
                                    isddn = sSousChaine.Substring(2, 1).ToUpper() == "D";
                                    if (IsEnrCtl)
                                    {
                                        // A D-form sector requires activity form 1 written as "
                                        // 1", "01" or "1 ". For example "75D00" with a form of
                                        // "02" fails with code 8.2, which is reported on this
                                        // field.
                                        if (isddn && !System.Text.RegularExpressions.Regex.IsMatch(FormeActivite, @"^([ 0][1]|[1][ ])$"))
                                        {
                                            sNumErr = "8.2";
                                            IsEnrCtl = false;
                                        }
                                    }

                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "ModeLegalSoins":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        sNumErr = "16.0";
                                        IsEnrCtl = false;
                                        break;
                                    }
                                    sNumErr = "16.1";
                                    // The legal care mode must be one of the single digits 1, 3,
                                    // 4, 5, 6, 7 or 8.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^[1345678]$");
                                    // With activity form 4 (" 4", "04" or "4 "), only legal mode
                                    // "1" is accepted. For example form "04" with mode "3" fails
                                    // with code 16.3.
                                    if (IsEnrCtl && System.Text.RegularExpressions.Regex.IsMatch(FormeActivite, @"^([ 0][4]|[4][ ])$") && sSousChaine != "1")
                                    {
                                        sNumErr = "16.3";
                                        IsEnrCtl = false;
                                    }
                                    if (IsEnrCtl)
                                    {
                                        // With a D-form sector, legal mode "1" is refused with
                                        // code 16.2. Together with the 8.2 rule, this depends on
                                        // the sector field coming before this one in the list.
                                        if (isddn && sSousChaine == "1")
                                        {
                                            sNumErr = "16.2";
                                            IsEnrCtl = false;
                                        }
                                    }
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "IndicateurSequence":
                                    ResFmt = sSousChaine;
                                    sNumErr = "17.1";
                                    // One character, either A, P or a space. There is no blank
                                    // check, so a space passes.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^[AP ]$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "DateDebutSequence":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "18.0";
                                        break;
                                    }
                                    try
                                    {
                                        // The same culture-dependent validity parse as for the
                                        // entry date. No ordering between the start and end dates
                                        // of the sequence is checked.
                                        DateTime.Parse(sSousChaine.Substring(0, 2) + "/" + sSousChaine.Substring(2, 2) + "/" + sSousChaine.Substring(4, 4));
                                        IsEnrCtl = true;
                                    }
                                    catch
                                    {
                                        IsEnrCtl = false;
                                    }
                                    sNumErr = "18.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "DateFinSequence":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "19.0";
                                        break;
                                    }
                                    try
                                    {
                                        DateTime.Parse(sSousChaine.Substring(0, 2) + "/" + sSousChaine.Substring(2, 2) + "/" + sSousChaine.Substring(4, 4));
                                        IsEnrCtl = true;
                                    }
                                    catch
                                    {
                                        IsEnrCtl = false;
                                    }
                                    sNumErr = "19.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "NombreJourPresence":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "20.0";
                                        break;
                                    }
                                    sNumErr = "20.1";
                                    try
                                    {
                                        // The value is captured even when the following regex then
                                        // rejects it. For example "-5" is stored as -5 and fails
                                        // with code 20.1. An input that does not convert throws
                                        // inside the try and leaves the previous value, 0 at the
                                        // start of a record.
                                        NbJourPresence = Convert.ToInt32(sSousChaine.Trim());
                                        IsEnrCtl = true;
                                        // After conversion the trimmed text must also be zero to
                                        // three digits, which rules out signs and values above
                                        // 999.
                                        IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine.Trim(), @"^\d{0,3}$");
                                    }
                                    catch
                                    {
                                        IsEnrCtl = false;
                                    }

                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "NombreDemiJourneePresence":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "21.0";
                                        break;
                                    }
                                    sNumErr = "21.1";
                                    try
                                    {
                                        // Conversion is used here only to reject non-numeric text;
                                        // the value is not kept.
                                        Convert.ToInt32(sSousChaine.Trim());
                                        IsEnrCtl = true;
                                        IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine.Trim(), @"^\d{0,3}$");
                                    }
                                    catch
                                    {
                                        IsEnrCtl = false;
                                    }
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "NombreJourIsolementTherapeutique":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        // A blank isolation count is accepted without changing
                                        // sNumErr.
                                        IsEnrCtl = true;
                                        break;
                                    }

                                    sNumErr = "22.1";

                                    int nbJourIsoTher = 0;
                                    try
                                    {
                                        nbJourIsoTher = Convert.ToInt32(sSousChaine.Trim());
                                        IsEnrCtl = true;
                                        IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine.Trim(), @"^\d{0,3}$");
                                    }
                                    catch { IsEnrCtl = false; }

                                    if (IsEnrCtl)
                                    {
                                        // The bound applies only to activity forms 1 to 7, not 20
                                        // to 22. The presence count must have been read earlier in
                                        // the same record, otherwise it is still 0.
                                        if (System.Text.RegularExpressions.Regex.IsMatch(FormeActivite, @"^([ 0][1-7]|[1-7][ ])$"))
                                        {
                                            sNumErr = "22.2";
                                            // Isolation days may exceed presence days by at most
                                            // one. For example, with 10 presence days, 11 passes
                                            // and 12 fails with code 22.2.
                                            IsEnrCtl = nbJourIsoTher <= NbJourPresence + 1;
                                        }
                                    }

                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "ScoreDependanceHabillage":
                                    ResFmt = sSousChaine;
                                    sNumErr = "23.1";
                                    // Each dependence score is a single character from 1 to 4, or
                                    // a space when not given.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^[1-4 ]$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "ScoreDependanceDeplacement":
                                    ResFmt = sSousChaine;
                                    sNumErr = "24.1";
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^[1-4 ]$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "ScoreDependanceAlimentation":
                                    ResFmt = sSousChaine;
                                    sNumErr = "25.1";
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^[1-4 ]$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "ScoreDependanceContinence":
                                    ResFmt = sSousChaine;
                                    sNumErr = "26.1";
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^[1-4 ]$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "ScoreDependanceComportement":
                                    ResFmt = sSousChaine;
                                    sNumErr = "27.1";
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^[1-4 ]$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "ScoreDependanceCommunication":
                                    ResFmt = sSousChaine;
                                    sNumErr = "28.1";
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^[1-4 ]$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "IndicateurAccompagnementTherapeutique":
                                    ResFmt = sSousChaine;
                                    sNumErr = "29.1";
                                    // One character, either S or a space.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^[S ]$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "DPMotifPecPrincipal":
                                    // The raw slice is the output value if the field turns out
                                    // blank. Otherwise it is replaced by the normalized code a few
                                    // steps further on.
                                    ResFmt = sSousChaine;
                                    sSousChaine = sSousChaine.Trim().ToUpper();
                                    sSousChaine = sSousChaine.PadRight(8);
                                    // The code is trimmed, padded, and cut to exactly six
                                    // characters, so iPosErr can start at the last index, 5. For
                                    // example "F20" becomes "F20   ".
                                    sSousChaine = sSousChaine.Substring(0, 6);
                                    iPosErr = 5;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "30.0";
                                        break;
                                    }
                                    sNumErr = "30.1";
                                    // Only '+' characters at the very end of the six characters
                                    // are dropped. "F20+++" stops at index 2 and becomes "F20   ",
                                    // while "F20+" padded to "F20+  " keeps its '+' because index
                                    // 5 is a space. A code made only of '+' drives the index below
                                    // zero and throws.
                                    while (sSousChaine[iPosErr] == '+')
                                    {
                                        sSousChaine.Substring(iPosErr, 1).Replace('+', ' ');
                                        iPosErr -= 1;
                                    }
                                    sSousChaine = sSousChaine.Substring(0, iPosErr + 1).PadRight(6).ToUpper();
                                    // The output holds the cleaned six-character code left-aligned
                                    // to the field width.
                                    ResFmt = sSousChaine.PadRight(champ.Taille);
                                    // The cleaned code is looked up in the diagnosis table under
                                    // ReferenceDir. The result of that lookup alone decides the
                                    // field.
                                    IsEnrCtl = cf.ExistDiag(sSousChaine, ReferenceDir + @"\cim10psy.tab");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\"le diagnostic principal ou motif de prise en charge principale n'appartient pas à la CIM-10 + extensions";
                                    break;
                                case "NombreDiagnosticFacteurAssocie":
                                    ResFmt = sSousChaine;
                                    sSousChaine = sSousChaine.Trim();
                                    
                                    if (string.IsNullOrEmpty(sSousChaine))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "31.0";
                                        break;
                                    }
                                    sNumErr = "31.1";
                                    ResFmt = sSousChaine.PadLeft(champ.Taille);
                                    // The count is right-aligned in the output and must be one or
                                    // two digits after trimming.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^\d{1,2}$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                            }

                            // The offset advances by the declared width whether or not the field
                            // passed, so one bad field does not shift the fields that follow.
                            indexDebSousChaine += champ.Taille;
                            //Debut alimentation enregistrement erreur

                            if (!IsEnrCtl && msgerr == string.Empty) msgerr = sNumErr;
                            // In the fixed part, a failure with no message (the blank-field
                            // branches) takes the error code as its message. This makes sure
                            // AjouterErreur, which writes only when the message is non-empty,
                            // reports it.
                            AjouterErreur(ref swErr, sEnrFic, sNumErr, msgerr);

                            // Every field, valid or not, contributes its ResFmt to the output
                            // record, so the output keeps all fields in order.
                            AjouterEnregistrementSortie(ref sEnrSortie, ResFmt);

                        } 
                    }
                    else if (partie == "var")
                    {
                        double I_VAR = 0.0;
                        int iPosErr = 0;
                        // The variable part is processed with the RPS variable field list. The
                        // same offset logic applies, starting from the beginning of the line
                        // passed in.
                        foreach (Fmt champ in formatrps.LstFormatRPSVar)
                        {
                            string sSousChaine = sEnrFic.Substring(indexDebSousChaine, champ.Taille);
                            //PASSAGE EN MAJUSCULES
                            sSousChaine = sSousChaine.ToUpper();                            
                            
                            bool IsEnrCtl = false;
                            string msgerr = string.Empty;

                            switch (champ.Nom)
                            {
                                case "NumeroLigne":
                                    sSousChaine = sSousChaine.Trim();
                                    ResFmt = sSousChaine.PadLeft(champ.Taille);
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^\d{8}$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "NumeroOrdre":
                                    sSousChaine = sSousChaine.Trim();   
                                    ResFmt = sSousChaine.PadLeft(champ.Taille);
                                    // The order number here must be exactly two digits after
                                    // trimming.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^\d{2}$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "Das":
                                    sSousChaine = sSousChaine.Trim().ToUpper();
                                    sSousChaine = sSousChaine.PadRight(8);
                                    sSousChaine = sSousChaine.Substring(0, 6);
                                    // The code is set before the check, so a failing associated
                                    // diagnosis reports 32.1. The normalization and the '+'
                                    // stripping below work as in the principal-diagnosis case.
                                    sNumErr = "32.1";
                                    iPosErr = 5;
                                    // There is no blank check in this part, so a blank code goes
                                    // to the diagnosis lookup as six spaces.
                                    while (sSousChaine[iPosErr] == '+')
                                    {
                                        sSousChaine.Substring(iPosErr, 1).Replace('+', ' ');
                                        iPosErr -= 1;
                                    }
                                    sSousChaine = sSousChaine.Substring(0, iPosErr + 1).PadRight(6).ToUpper();
                                    ResFmt = sSousChaine.PadRight(champ.Taille);
                                    IsEnrCtl = cf.ExistDiag(sSousChaine, ReferenceDir + @"\cim10psy.tab");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\"le diagnostic ou facteur associé n'appartient pas à la CIM-10 + extensions";
                                    break;
                            }                           
                            indexDebSousChaine += champ.Taille;


                            // This part has no fallback from error code to message, but every case
                            // here sets a message when it fails, so failures are still written.
                            // The NumeroLigne and NumeroOrdre cases do not set sNumErr, and report
                            // the code still held from before.
                            AjouterErreur(ref swErr, sEnrFic, sNumErr, msgerr);
                            AjouterEnregistrementSortie(ref sEnrSortie, ResFmt);
                            I_VAR+=1;
                        }
                    }
                }
                else if (type == "rpa")
                {

                        // The RPA format description supplies LstFormatRPA and LstFormatRPAVar in
                        // the same way as the RPS lists.
                        FormatRPA formatrpa = new FormatRPA();
                    if (partie == "fixe")
                    {

                        int iPosErr = 0;
                        foreach (Fmt champ in formatrpa .LstFormatRPA )
                        {
                            string sSousChaine = sEnrFic.Substring(indexDebSousChaine, champ.Taille);
                            //PASSAGE EN MAJUSCULES
                            sSousChaine = sSousChaine.ToUpper();
                            bool IsEnrCtl = false;
                            string msgerr = string.Empty;
                            switch (champ.Nom)
                            {
                                case "NumeroLigne":
                                    sSousChaine = sSousChaine.Trim();
                                    // Unlike the RPS branch, the line-number field sets its own
                                    // code "0" before being checked.
                                    sNumErr = "0";
                                    ResFmt = sSousChaine.PadLeft(champ.Taille);
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^\d{8}$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                // In this branch the legal-entity number is checked with codes 1.x
                                // and the geographic number with 2.x, the reverse of the RPS
                                // branch.
                                case "NumeroFinessJuridique":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        sNumErr = "1.0";
                                        IsEnrCtl = false;
                                        break;
                                    }
                                    sNumErr = "1.1";
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^(\d{2}|[2][AB])\d{7}$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "NumeroFinessGeographique":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        sNumErr = "2.0";
                                        IsEnrCtl = false;
                                        break;
                                    }
                                    sNumErr = "2.1";
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^(\d{2}|[2][AB])\d{7}$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "NumeroFormat":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        sNumErr = "3.0";
                                        IsEnrCtl = false;
                                        break;
                                    }
                                    sNumErr = "3.1";
                                    // The only accepted format code in this branch is "P07".
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^(P07)$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "Ipp":
                                    sSousChaine = sSousChaine.Trim();
                                    ResFmt = sSousChaine.PadRight(champ.Taille);
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "4.0";
                                        break;
                                    }

                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(ResFmt, @"^[0-9A-Z -]{0,20}$");
                                    sNumErr = "4.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "DateNaissancePatient":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "5.0";
                                        break;
                                    }
                                    // The birth date is only format-checked here and is not kept,
                                    // because no later RPA field compares against it.
                                    IsEnrCtl = cf.CtlDatePsy(sSousChaine);
                                    sNumErr = "5.1";

                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" incorrect";
                                    break;
                                case "SexePatient":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "6.0";
                                        break;
                                    }
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^[12]$");
                                    sNumErr = "6.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "CodePostalResidence":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "7.0";
                                        break;
                                    }
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^(\d{2}|[2][AB])\d{3}$");
                                    if (IsEnrCtl)
                                    {
                                        AnoPsy anopsy = new AnoPsy();
                                        IsEnrCtl = anopsy.Verif_CP(ReferenceDir + @"\codegeog.tab", sSousChaine);
                                    }
                                    sNumErr = "7.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "FormeActivite":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "8.0";
                                        break;
                                    }
                                    // The activity form must be exactly "30" or "31". It is not
                                    // captured, so the sector and legal-mode checks in this branch
                                    // have no cross-field rules.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^(30|31)$");                                    
                                    sNumErr = "8.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "NumeroUniteMedical":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "9.0";
                                        break;
                                    }
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^[0-9A-Za-z ]{4}$");
                                    sNumErr = "9.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "NumeroSecteurDispositifIntersectoriel":  
                                    ResFmt = sSousChaine;
                                    sNumErr = "10.1";
                                    // Same three sector forms as in the RPS branch, but without
                                    // the D-form check on the activity form.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^(((\d{2}|[2][AB])[GIPZ][0-9A-Z ]{2})|([ ]{5})|((\d{2}|[2][AB])D00))$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "ModeLegalSoins":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        // The legal care mode uses codes 20.x in this branch even
                                        // though it is checked before the 11.x date field. The
                                        // codes identify fields, not their position.
                                        sNumErr = "20.0";
                                        IsEnrCtl = false;
                                        break;
                                    }
                                    sNumErr = "20.1";
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^[1345678]$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "DateActe":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "11.0";
                                        break;
                                    }
                                    sNumErr = "11.1";
                                    try
                                    {
                                        // The same culture-dependent validity parse of
                                        // "dd/MM/yyyy", with the parsed value discarded.
                                        DateTime.Parse(sSousChaine.Substring(0, 2) + "/" + sSousChaine.Substring(2, 2) + "/" + sSousChaine.Substring(4, 4));
                                        IsEnrCtl = true;
                                    }
                                    catch
                                    {
                                        IsEnrCtl = false;
                                    }
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" non conforme.";
                                    break;
                                case "NatureActe":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "12.0";
                                        break;
                                    }
                                    // The nature of the act is a single letter among E, D, G, A
                                    // and R.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^[EDGAR]$");
                                    sNumErr = "12.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "LieuActe":
                                   
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "13.0";
                                        break;
                                    }
                                    // Accepts "L01" to "L09" and "L10". For example "L00" and
                                    // "L11" fail with code 13.1.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^L(0[1-9]|10)$");
                                    sNumErr = "13.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "CategorieProfessionnelleIntervenant":
                                    ResFmt = sSousChaine;
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "14.0";
                                        break;
                                    }
                                    // The professional category is a single letter from the set M,
                                    // I, P, A, R, E, S, X, Y.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^[MIPARESXY]$");
                                    sNumErr = "14.1";
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "NombreIntervenant":
                                    ResFmt = sSousChaine;
                                    sSousChaine = sSousChaine.Trim();
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "15.0";
                                        break;
                                    }
                                    sNumErr = "15.1";
                                    // The trimmed count is right-aligned in the output and must be
                                    // a single digit.
                                    ResFmt = sSousChaine.PadLeft(champ.Taille);
                                     IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^\d{1}$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "IndicateurActiviteLiberale":
                                    ResFmt = sSousChaine;
                                    sNumErr = "16.1";
                                    // One character, either L or a space.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^[L ]$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;

                                // This case name is spelled "DpMotifPecPrincipal", unlike
                                // "DPMotifPecPrincipal" in the RPS branch. It matches only a field
                                // list entry spelled exactly this way.
                                case "DpMotifPecPrincipal":
                                    ResFmt = sSousChaine;
                                    sSousChaine = sSousChaine.Trim().ToUpper();
                                    sSousChaine = sSousChaine.PadRight(8);
                                    sSousChaine = sSousChaine.Substring(0, 6);
                                    // The blank test comes before iPosErr is set, but iPosErr is
                                    // set before the loop below uses it, so the order is safe.
                                    if (string.IsNullOrEmpty(sSousChaine.Trim()))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "17.0";
                                        break;
                                    }
                                    sNumErr = "17.1";
                                    iPosErr = 5;
                                    while (sSousChaine[iPosErr] == '+')
                                    {
                                        sSousChaine.Substring(iPosErr, 1).Replace('+', ' ');
                                        iPosErr -= 1;
                                    }
                                    sSousChaine = sSousChaine.Substring(0, iPosErr + 1).PadRight(6).ToUpper();
                                    ResFmt = sSousChaine.PadRight(champ.Taille);
                                    IsEnrCtl = cf.ExistDiag(sSousChaine, ReferenceDir + @"\cim10psy.tab");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\"le diagnostic principal ou motif de prise en charge principale n'appartient pas à la CIM-10 + extensions";
                                    break;
                                case "NombreDiagnosticFacteurAssocie":
                                    ResFmt = sSousChaine;
                                    sSousChaine = sSousChaine.Trim();
                                   
                                    if (string.IsNullOrEmpty(sSousChaine))
                                    {
                                        IsEnrCtl = false;
                                        sNumErr = "18.0";
                                        break;
                                    }
                                    sNumErr = "18.1";
                                    ResFmt = sSousChaine.PadLeft(champ.Taille);
                                    // In this branch the number of associated diagnoses is limited
                                    // to one digit.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^\d{1}$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                            }

                            indexDebSousChaine += champ.Taille;
                            //Debut alimentation enregistrement erreur

                            if (!IsEnrCtl && msgerr == string.Empty) msgerr = sNumErr;
                            // The error line written here uses the RPA codes set above, and the
                            // fallback on the line before ensures blank failures are also written.
                            AjouterErreur(ref swErr, sEnrFic, sNumErr, msgerr);
                            AjouterEnregistrementSortie(ref sEnrSortie, ResFmt);
                        }
                        
                    }
                    else if (partie == "var")
                    {
                        double I_VAR = 0.0;
                        int iPosErr = 0;
                        foreach (Fmt champ in formatrpa.LstFormatRPAVar)
                        {
                            string sSousChaine = sEnrFic.Substring(indexDebSousChaine, champ.Taille);
                            //PASSAGE EN MAJUSCULES
                            sSousChaine = sSousChaine.ToUpper();

                            bool IsEnrCtl = false;
                            string msgerr = string.Empty;

                            switch (champ.Nom)
                            {
                                case "NumeroLigne":
                                    sSousChaine = sSousChaine.Trim();
                                    ResFmt = sSousChaine.PadLeft(champ.Taille);
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^\d{8}$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "NumeroOrdre":
                                    sSousChaine = sSousChaine.Trim();
                                    ResFmt = sSousChaine.PadLeft(champ.Taille);
                                    // The order number in the RPA variable part must be a single
                                    // digit.
                                    IsEnrCtl = System.Text.RegularExpressions.Regex.IsMatch(sSousChaine, @"^\d{1}$");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\" n'est pas conforme au format.";
                                    break;
                                case "Das":
                                    sSousChaine = sSousChaine.Trim().ToUpper();
                                    sSousChaine = sSousChaine.PadRight(8);
                                    sSousChaine = sSousChaine.Substring(0, 6);
                                    // Associated diagnoses in this branch fail with code 19.1.
                                    // There is no blank check, so a blank code goes through the
                                    // same trailing-'+' stripping and diagnosis lookup.
                                    sNumErr = "19.1";
                                    iPosErr = 5;
                                    while (sSousChaine[iPosErr] == '+')
                                    {
                                        sSousChaine.Substring(iPosErr, 1).Replace('+', ' ');
                                        iPosErr -= 1;
                                    }
                                    sSousChaine = sSousChaine.Substring(0, iPosErr + 1).PadRight(6).ToUpper();
                                    ResFmt = sSousChaine.PadRight(champ.Taille);
                                    IsEnrCtl = cf.ExistDiag(sSousChaine, ReferenceDir + @"\cim10psy.tab");
                                    if (!IsEnrCtl) msgerr = "\"" + sSousChaine + "\"le diagnostic ou facteur associé n'appartient pas à la CIM-10 + extensions";
                                    break;
                            }
                            // The offset advances by the declared width of each variable field,
                            // exactly as in the fixed part.
                            indexDebSousChaine += champ.Taille;



                            AjouterErreur(ref swErr, sEnrFic, sNumErr, msgerr);
                            AjouterEnregistrementSortie(ref sEnrSortie, ResFmt);
                            I_VAR += 1;
                        }

                    }
                }
                // ResFmt is switched from the last field's value to the whole rebuilt record,
                // which is what ValidFic writes. The builder reference is then dropped.
                ResFmt = sEnrSortie.ToString();
                sEnrSortie = null;
                return bRes;

            }
            catch (Exception oErr)
            {
                // Any exception, such as a record shorter than its field widths or a code made
                // only of '+', is passed to the caller. No output is produced for that record.
                throw oErr;
            }
        }

        /// <summary>
        /// Writes the first eight characters of the raw record and the error code, separated by
        /// "|". The message text itself is not written; it only decides whether a line appears. A
        /// record shorter than eight characters makes Substring throw.
        /// </summary>
        private void AjouterErreur(ref StreamWriter swErr, string sEnrFic, string numeroerreur, string ErrMessage)
        {
            if (string.Compare(ErrMessage, string.Empty) != 0)
            {
                swErr.WriteLine("{0}|{1}", sEnrFic.Substring(0, 8), numeroerreur);
            }
        }

        /// <summary>
        /// The output record is built only by appending, so field order in the output follows the
        /// format list order.
        /// </summary>
        private void AjouterEnregistrementSortie(ref StringBuilder sEnrSor, string ResFmt)
        {
            sEnrSor.Append(ResFmt);
        }
        
        /// <summary>
        /// Runs a whole file: each input line is validated with the same type and part, and the
        /// lines that ValidFmtEnr accepts are written to ResultFile. The result is true only if
        /// every line was accepted. Exceptions from any record stop the run and are passed on after
        /// the files are closed.
        /// </summary>
        public bool ValidFic(string type, string partie)
        {
            string sLigne;
            bool bRes = true;
            bool bRes2 = true;

            if (!File.Exists(FileToProcess))
            {
                throw new FileNotFoundException();
            }

            StreamReader sr = null;
            StreamWriter swOk = null;
            StreamWriter swErr = null;

            try
            {
                // The reader and both writers use Encoding.Default, so the input and the outputs
                // share the platform's default encoding. Neither writer appends, so earlier
                // results are replaced.
                sr = new StreamReader(FileToProcess, Encoding.Default);
                swOk = new StreamWriter(ResultFile, false, Encoding.Default);
                swErr = new StreamWriter(ErrorFile, false, Encoding.Default);
                // ReadLine strips the line terminator, so field offsets count from the first data
                // character. A trailing empty line is passed on as an empty record, and the first
                // Substring on it throws.
                while ((sLigne = sr.ReadLine()) != null)
                {
                    NbLu += 1;
                    // The error writer is shared by every record, so ErrorFile collects the failed
                    // fields of the whole input in reading order.
                    bRes2 = ValidFmtEnr(sLigne, swErr,type,partie);
                    if (bRes2)
                    {
                        NbOK += 1;
                        // ResFmt holds the rebuilt record here only because ValidFmtEnr assigns it
                        // as its last step. Reading it before the call would give the previous
                        // record.
                        swOk.WriteLine(ResFmt);
                    }
                    else
                    {
                        NbKO += 1;
                    }
                    // Once any record returns false the overall result stays false; this has the
                    // same effect as bRes && bRes2.
                    bRes = !bRes ? false : bRes2;
                }

                return bRes;
            }
            catch (Exception oErr)
            {
                throw oErr;
            }
            finally
            {
                // The finally block closes both writers and the reader even when a record throws,
                // so the output files keep every line written before the failure.
                if (swErr != null) swErr.Close();
                if (swOk != null) swOk.Close();
                if (sr != null) sr.Close();
            }
        }
    }
}
