/*
 * Order states in declaration order; Принят is 0, so an unset Status defaults to it.
 */
namespace DinerDataModels.Enum
{
    public enum OrderStatus
    {
        Принят,
        Выполняется,
        Выполнен
    }
}
