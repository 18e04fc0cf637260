/*
 * Represents one citizen with their records, licenses and newest unsolved wanted notice, and keeps
 * the citizen's photo as Base64 text in a file of its own. SaveImage writes that file once per ID,
 * and LoadImageFromFile reads it back and decodes it into an ImageSource. A photo can therefore
 * only be shown after it has been saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TALVOLIN.Enums;
using TALVOLIN.Utils;
using Microsoft.Maui.Controls;

namespace TALVOLIN.Database.Instances
{
    public class CitizenInstance
    {
        public int ID { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string CitizenShip { get; set; }
        public string RegistrationCode { get; set; }
        public List<RecordInstance> Records { get; set; }
        public DrivingLicense DrivingLicense { get; set; }
        public GunLicenseInstance GunLicense { get; set; }
        public BusinessLicense BusinessLicense { get; set; }
        public WantedInstance Wanted { get; set; }

        /// <summary>
        /// Starts with an empty record list and no licenses or wanted notice; the Load methods in
        /// DatabaseUtils fill these in later from the cached citizen.
        /// </summary>
        public CitizenInstance(int ID, string Firstname, string Lastname, string CitizenShip, string RegistrationCode, string Photo)
        {
            this.ID = ID;
            this.Firstname = Firstname;
            this.Lastname = Lastname;
            this.CitizenShip = CitizenShip;
            this.RegistrationCode = RegistrationCode;
            Records = new List<RecordInstance>();
            this.DrivingLicense = null;
            this.GunLicense = null;
            this.BusinessLicense = null;
            this.Wanted = null;
        }

        public ImageSource LoadImageFromFile()
        {
            try
            {
                // The path is the shared template with {id} replaced by this citizen's ID, so ID
                // 42 fills {id} with 42. A missing file or invalid Base64 lands in the catch below
                // and yields null.
                string base64 = File.ReadAllText(CommonUtils.CITIZEN_IMAGE_FILE_PATH.Replace("{id}", this.ID.ToString()));

                byte[] imageBytes = Convert.FromBase64String(base64);

                // The factory makes a fresh MemoryStream over the same bytes each time the image
                // source asks for a stream.
                return ImageSource.FromStream(() => new MemoryStream(imageBytes));
            }
            catch (Exception ex)
            {
                // Handle exeptions
                LogUtils.Log(LogType.ERROR, "Error converting Base64 to ImageSource: " + ex.Message);

                // Return null
                return null;
            }
        }

        public static void SaveImage(int id, string photo)
        {
            string destPath = CommonUtils.CITIZEN_IMAGE_FILE_PATH.Replace("{id}", id.ToString());

            // Save photo if it is not stored yet
            if (!File.Exists(destPath))
            {
                // An existing file is left as it is, so a photo that later changes in the database
                // does not replace the one already saved.
                File.WriteAllText(destPath, photo);
            }
        }
    }
}
