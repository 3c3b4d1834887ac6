/*
 * Exposes the inherited getComponent lookup as GetFeature, passing the type id straight through.
 */
namespace Game.Work
{
    public class GameContext : Game.Systems.SystemContext
    {
        public T GetFeature<T>(int typeId) => getComponent<T>(typeId);
    }
}
