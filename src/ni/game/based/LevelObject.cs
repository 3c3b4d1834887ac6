namespace ni.game.based
{
    public class LevelObject : BaseObject
    {
        protected static LevelObject myLevelObject;

        protected int myLevelNum;

        public static LevelObject getLevelObject() => myLevelObject;

        public int getLevelNum() => myLevelNum;
    }
}
