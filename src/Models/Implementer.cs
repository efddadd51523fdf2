/*
 * Entity and mapping logic for an implementer. It stores FIO, password, work experience and
 * qualification, and links to the implementer's orders through Order.ImplementerId. Create builds
 * an entity from a binding or view model, Update overwrites a tracked row, and GetViewModel
 * projects it for callers. Orders are excluded from JSON, so backups do not nest them.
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
    public class Implementer : IImplementerModel
    {
        [DataMember]
        public int Id { get; set; }

        [Required]
        [DataMember]
        public string ImplementerFIO { get; set; } = string.Empty;

        [Required]
        [DataMember]
        public string Password { get; set; } = string.Empty;

        [Required]
        [DataMember]
        public int WorkExperience { get; set; }

        [Required]
        [DataMember]
        public int Qualification { get; set; }

        /// <summary>
        /// ImplementerId on Order is nullable, so orders can exist without an implementer.
        /// </summary>
        [ForeignKey("ImplementerId")]
        [JsonIgnore]
        public virtual List<Order> Orders { get; set; } = new();

        /// <summary>
        /// A null model returns null; a null Id becomes 0, so the database generates the key on
        /// insert.
        /// </summary>
        public static Implementer Create(ImplementerBindingModel? model)
        {
            if (model is null)
            {
                return null;
            }

            return new()
            {
                Id = model.Id ?? 0,
                Password = model.Password,
                ImplementerFIO = model.ImplementerFIO,
                Qualification = model.Qualification,
                WorkExperience = model.WorkExperience
            };
        }

        /// <summary>
        /// Keeps the view model's Id, so the entity stands for an existing row.
        /// </summary>
        public static Implementer Create(ImplementerViewModel model)
        {
            return new()
            {
                Id = model.Id,
                Password = model.Password,
                ImplementerFIO = model.ImplementerFIO,
                Qualification = model.Qualification,
                WorkExperience = model.WorkExperience
            };
        }

        /// <summary>
        /// Unlike the other models, Update also copies Id, and writes 0 when model.Id is null;
        /// ImplementerStorage only calls it on a row found by that same Id.
        /// </summary>
        public void Update(ImplementerBindingModel? model)
        {
            if (model is null)
            {
                return;
            }

            Id = model.Id ?? 0;
            Password = model.Password;
            ImplementerFIO = model.ImplementerFIO;
            Qualification = model.Qualification;
            WorkExperience = model.WorkExperience;
        }

        /// <summary>
        /// The projection carries the password as well as the profile fields.
        /// </summary>
        public ImplementerViewModel GetViewModel => new()
        {
            Id = Id,
            Password = Password,
            ImplementerFIO = ImplementerFIO,
            Qualification = Qualification,
            WorkExperience = WorkExperience
        };
    }
}
