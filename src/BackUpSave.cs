/*
 * Holds one list per stored entity type, including the snack-to-component link rows, so a whole
 * database snapshot moves as one object; every list starts empty.
 */
using DinerDataBaseImplement.Models;
using System.Collections.Generic;

namespace DinerDataBaseImplement
{
    public class BackUpSave
    {
        public List<Component> Components { get; set; } = new();
        public List<Snack> Snacks { get; set; } = new();
        public List<SnackComponent> SnackComponents { get; set; } = new();
        public List<Client> Clients { get; set; } = new();
        public List<Order> Orders { get; set; } = new();
        public List<Implementer> Implementers { get; set; } = new();
        public List<MessageInfo> Messages { get; set; } = new();
    }
}
