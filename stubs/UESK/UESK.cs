/*
 * Stand-in for the UESK namespace, which src/AdventureBattleUIManager.cs imports with `using UESK;`
 * but uses nothing from. A namespace exists only through a type in it, hence this placeholder.
 */
namespace UESK
{
    internal class Placeholder
    {
    }
}
