/*
 * Entity and mapping logic for a component: a name and a cost, linked to snacks through
 * SnackComponent rows. Id and ComponentName have private setters, so they change only through
 * Create and Update. JsonInclude lets System.Text.Json fill them when a backup is read.
 * GetViewModel projects the entity for callers.
 */
using DinerContracts.BindingModels;
using DinerContracts.ViewModels;
using DinerDataModels;
using DinerDataModels.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace DinerDataBaseImplement.Models
{
    [DataContract]
    public class Component : IComponentModel
    {
        /// <summary>
        /// Without JsonInclude, System.Text.Json would skip a property whose setter is private when
        /// deserializing backups.
        /// </summary>
        [DataMember]
        [JsonInclude]
        public int Id { get; private set; }

        [Required]
        [DataMember]
        [JsonInclude]
        public string ComponentName { get; private set; } = string.Empty;

        [Required]
        [DataMember]
        public double Cost { get; set; }

        /// <summary>
        /// JsonIgnore keeps backups from looping component -&gt; links -&gt; component.
        /// </summary>
        [ForeignKey("ComponentId")]
        [JsonIgnore]
        public virtual List<SnackComponent> SnackComponents { get; set; } = new();

        /// <summary>
        /// A null model returns null; a null Id becomes 0, so the database assigns the key.
        /// </summary>
        public static Component Create(ComponentBindingModel? model)
        {
            if (model is null)
            {
                return null;
            }

            return new()
            {
                Id = model.Id ?? 0,
                ComponentName = model.ComponentName,
                Cost = model.Cost
            };
        }

        public static Component Create(ComponentViewModel model)
        {
            return new()
            {
                Id = model.Id,
                ComponentName = model.ComponentName,
                Cost = model.Cost
            };
        }
        /// <summary>
        /// Update changes name and cost but never the Id.
        /// </summary>
        public void Update(ComponentBindingModel? model)
        {
            if (model is null)
            {
                return;
            }

            ComponentName = model.ComponentName;
            Cost = model.Cost;
        }
        public ComponentViewModel GetViewModel => new()
        {
            Id = Id,
            ComponentName = ComponentName,
            Cost = Cost
        };
    }
}
