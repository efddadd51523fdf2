/*
 * Entity for a snack with a name, a price and its component recipe. The recipe is stored as
 * SnackComponent rows and exposed as a cached dictionary from component id to component and count.
 * Create builds the snack with its links in one step. UpdateComponents brings existing links in
 * line with a binding model and clears the cache. Orders are excluded from JSON, while the links
 * are serialized so backups can rebuild recipes.
 */
using DinerContracts.BindingModels;
using DinerContracts.ViewModels;
using DinerDataModels;
using DinerDataModels.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace DinerDataBaseImplement.Models
{
    [DataContract]
    public class Snack : ISnackModel
    {
        [DataMember]
        public int Id { get; set; }

        [Required]
        [DataMember]
        public string SnackName { get; set; } = string.Empty;

        [Required]
        [DataMember]
        public double Price { get; set; }

        /// <summary>
        /// Cache built on the first read of SnackComponents, and cleared only by UpdateComponents.
        /// </summary>
        private Dictionary<int, (IComponentModel, int)>? _snackComponents = null;
        [NotMapped]
        [DataMember]
        public Dictionary<int, (IComponentModel, int)> SnackComponents
        {
            get
            {
                // The dictionary is built from Components as currently loaded, so reading it
                // before Components and their Component navigations are loaded caches incomplete
                // data. Duplicate ComponentIds would make ToDictionary throw.
                _snackComponents ??= Components.ToDictionary(recPC =>
                recPC.ComponentId, recPC => ((IComponentModel)recPC.Component,
                recPC.Count));
                return _snackComponents;
            }
        }

        [ForeignKey("SnackId")]
        public virtual List<SnackComponent> Components { get; set; } = new();

        [ForeignKey("SnackId")]
        [JsonIgnore]
        public virtual List<Order> Orders { get; set; } = new();

        /// <summary>
        /// Only Item2, the count, is taken from each dictionary value; the component itself is
        /// fetched by key with First, which throws when the id does not exist. The links get their
        /// keys from the navigations when the snack is saved.
        /// </summary>
        public static Snack Create(DinerDatabase context, SnackBindingModel model)
        {
            return new()
            {
                Id = model.Id ?? 0,
                SnackName = model.SnackName,
                Price = model.Price,
                Components = model.SnackComponents.Select(x => new
                SnackComponent
                {
                    Component = context.Components.First(y => y.Id == x.Key),
                    Count = x.Value.Item2
                }).ToList()
            };
        }
        /// <summary>
        /// Changes name and price only; the component links are handled by UpdateComponents.
        /// </summary>
        public void Update(SnackBindingModel? model)
        {
            SnackName = model.SnackName;
            Price = model.Price;
        }

        public SnackViewModel GetViewModel => new()
        {
            Id = Id,
            SnackName = SnackName,
            Price = Price,
            SnackComponents = SnackComponents
        };

        /// <summary>
        /// For example, stored links {1:2, 2:1} and model {2:5, 3:1} give: link 1 deleted, link 2
        /// set to 5, link 3 added with count 1. This mutates model.SnackComponents by removing the
        /// ids it has updated. Stored links are found by model.Id, and new ones are attached to the
        /// row with this Id.
        /// </summary>
        public void UpdateComponents(DinerDatabase context, SnackBindingModel model)
        {
            var snackComponents = context.SnackComponents.Where(rec => rec.SnackId == model.Id).ToList();
            if (snackComponents != null && snackComponents.Count > 0)
            {
                //если в модели пришла запись компонента, которой нет в БД, удаляем ее из БД
                context.SnackComponents.RemoveRange(snackComponents.Where(rec =>
               !model.SnackComponents.ContainsKey(rec.ComponentId)));

                context.SaveChanges();

                //если в модели пришла запись компонента, которая есть в БД, обновляем количество в БД
                foreach (var updateComponent in snackComponents.Where(rec => model.SnackComponents.ContainsKey(rec.ComponentId)))
                {
                    updateComponent.Count = model.SnackComponents
                   [updateComponent.ComponentId].Item2;
                    //из модели убираем те записи, которые уже обновили, 
                    //чтобы остались только те, которые нужно добавить
                    model.SnackComponents.Remove(updateComponent.ComponentId);
                }

                context.SaveChanges();
            }

            var snack = context.Snacks.First(x => x.Id == Id);

            foreach (var pc in model.SnackComponents)
            {
                context.SnackComponents.Add(new SnackComponent
                {
                    Snack = snack,
                    Component = context.Components.First(x => x.Id == pc.Key),
                    Count = pc.Value.Item2
                });

                // SaveChanges runs per added link; SnackStorage.Update wraps all of this in a
                // transaction.
                context.SaveChanges();
            }

            // Clearing the cache makes the next read of SnackComponents rebuild from Components.
            _snackComponents = null;
        }
    }
}
