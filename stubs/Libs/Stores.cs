// Stands in for the Stores namespace that UIController imports (nothing of it is used).
namespace Stores
{
    internal class StoresNamespace { }
}
