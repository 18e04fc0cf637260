/*
 * Holds a name and a description. The constructor parameters share the property names, so `this.`
 * selects the properties.
 */
namespace TALVOLIN.Instances
{
    public class RecordTypeInstance
    {
        public string Name { get; set; }
        public string Description { get; set; }

        public RecordTypeInstance(string Name, string Description)
        {
            this.Name = Name;
            this.Description = Description;
        }
    }
}
