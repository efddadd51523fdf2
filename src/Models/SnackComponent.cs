/*
 * Join row giving the count of one component in one snack; the ForeignKey attributes on Snack and
 * Component point at its two keys.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace DinerDataBaseImplement.Models
{
    [DataContract]
    public class SnackComponent
    {
        public int Id { get; set; }

        [Required]
        public int SnackId { get; set; }

        [Required]
        public int ComponentId { get; set; }

        [Required]
        public int Count { get; set; }

        public virtual Component Component { get; set; }

        /// <summary>
        /// JsonIgnore stops serialization from looping snack -&gt; link -&gt; snack; Component
        /// stays serialized.
        /// </summary>
        [JsonIgnore]
        public virtual Snack Snack { get; set; }
    }
}
