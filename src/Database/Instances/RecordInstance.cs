/*
 * Holds one citizen record and a display label for its numeric type, worked out once in the
 * constructor. The constructor does not set CitizenID or PoliceManID. AddCitizenRecord inserts
 * those two IDs, while records loaded by LoadRecords carry the officer's full name.
 */
using System;

namespace TALVOLIN.Database.Instances
{
    public class RecordInstance
    {
        public int ID { get; set; }
        public int RecordType { get; set; }
        public string TranslatedRecordType { get; set; }
        public DateTime CreateDate { get; set; }
        public string Description { get; set; }
        public string Solution { get; set; }
        public string PoliceManFullname { get; set; }
        public int CitizenID { get; set; }
        public int PoliceManID { get; set; }

        public RecordInstance(int ID, int RecordType, DateTime CreateDate, string Description, string Solution, string PoliceManFullname)
        {
            this.ID = ID;
            this.RecordType = RecordType;
            // Runs before the other fields are assigned, which works because it reads only
            // RecordType. Changing RecordType later leaves this label stale.
            TranslatedRecordType = TranslateRecordType();
            this.CreateDate = CreateDate;
            this.Description = Description;
            this.Solution = Solution;
            this.PoliceManFullname = PoliceManFullname;
        }

        /// <summary>
        /// Types 0, 1 and 2 map to fixed labels; any other value yields an empty string.
        /// </summary>
        public string TranslateRecordType()
        {
            string translatedRecordType = "";
            switch (RecordType)
            {
                case 0:
                    translatedRecordType = "PŘESTUPEK";
                    break;
                case 1:
                    translatedRecordType = "TRESTNÝ ČIN";
                    break;
                case 2:
                    translatedRecordType = "VĚZENÍ";
                    break;
            }
            return translatedRecordType;
        }
    }
}
