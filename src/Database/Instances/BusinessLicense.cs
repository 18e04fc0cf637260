/*
 * Holds one business license row: its ID, a free-text type and a creation date.
 * DatabaseUtils.LoadBusinessLicenses attaches it to a cached citizen.
 */
using System;

namespace TALVOLIN.Database.Instances
{
    public class BusinessLicense
    {
        public int ID { get; set; }
        public string Type { get; set; }
        public DateTime CreateDate { get; set; }

        public BusinessLicense(int ID, string Type, DateTime CreateDate)
        {
            this.ID = ID;
            this.Type = Type;
            this.CreateDate = CreateDate;
        }
    }
}
