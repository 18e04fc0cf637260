/*
 * Holds one driving license row and turns its flag-sum license type into a readable list of
 * categories for display.
 */
using System;

namespace TALVOLIN.Database.Instances
{
    public class DrivingLicense
    {
        public int ID { get; set; }
        public int LicenseType { get; set; }  // Sum of flags: 1 = A, 2 = B, 4 = C, 8 = D
        public string LicenseTypeTranslated => decodeLicenseType(LicenseType) ?? "";
        public DateTime CreateDate { get; set; }

        public DrivingLicense(int ID, int LicenseType, DateTime CreateDate)
        {
            this.ID = ID;
            this.LicenseType = LicenseType;
            this.CreateDate = CreateDate;
        }

        /// <summary>
        /// Takes flags off from the largest, 8, downwards and puts each letter in front, so the
        /// result reads in ascending order. Example: 13 = 8 + 4 + 1 gives "D", then "C D", then "A
        /// C D". Zero gives an empty string.
        /// </summary>
        private string decodeLicenseType(int licenseType)
        {
            string licenseAsStr = "";
            if (licenseType >= 8)
            {
                licenseAsStr = "D";
                licenseType -= 8;
            }
            if (licenseType >= 4)
            {
                licenseAsStr = "C " + licenseAsStr;
                licenseType -= 4;
            }
            if (licenseType >= 2)
            {
                licenseAsStr = "B " + licenseAsStr;
                licenseType -= 2;
            }
            if (licenseType == 1)
            {
                licenseAsStr = "A " + licenseAsStr;
                licenseType -= 1;
            }
            return licenseAsStr;
        }
    }
}
