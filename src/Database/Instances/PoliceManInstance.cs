/*
 * Holds one PoliceMan row: its ID, full name, team number and registration code, read by
 * DatabaseUtils.GetPolices in that column order.
 */
namespace TALVOLIN.Database.Instances
{
    public class PoliceManInstance
    {
        public int ID { get; set; }
        public string Fullname { get; set; }
        public int Team { get; set; }
        public string RegistrationCode { get; set; }

        public PoliceManInstance(int ID, string Fullname, int Team, string RegistrationCode)
        {
            this.ID = ID;
            this.Fullname = Fullname;
            this.Team = Team;
            this.RegistrationCode = RegistrationCode;
        }
    }
}
