/*
 * Holds one gun license row and turns its flag-sum license type into a readable list of
 * categories, decoded the same way as for driving licenses.
 */
using System;

namespace TALVOLIN.Database.Instances
{
    public class GunLicenseInstance
    {
        public int ID { get; set; }
        public int LicenseType { get; set; }  // Sum of flags: 1 = A, 2 = B, 4 = C, 8 = D
        public string LicenseTypeTranslated => decodeLicenseType(LicenseType) ?? "";
        public DateTime CreateDate { get; set; }

        public GunLicenseInstance(int ID, int LicenseType, DateTime CreateDate)
        {
            this.ID = ID;
            this.LicenseType = LicenseType;
            this.CreateDate = CreateDate;
        }

        /// <summary>
        /// Tests 8, 4, 2 and then 1, subtracting each flag that is present and putting its letter
        /// in front. Example: 9 = 8 + 1 gives "D" and then "A D". An input of 0 leaves the string
        /// empty.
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
