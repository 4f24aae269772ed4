/*
 * Plain data holder pairing an optional numeric id with a property name and short type name.
 */
namespace CydaTec.Core.Extensions
{
    public class PropertyDetail
    {
        public int? Id { get; set; }

        /// <summary>
        /// this is the reflected code property name of the object
        /// </summary>
        public string PropertyName { get; set; }

        public string TypeShortName { get; set; }
    }
}
