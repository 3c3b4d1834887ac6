namespace ni.game.logic
{
    // a task of the level, done when its trigger's condition holds
    public class Task
    {
        private string myName;
        private Trigger myTrigger;

        public void init(string name, Trigger trigger)
        {
            myName = name;
            myTrigger = trigger;
        }

        public bool isComplete() => myTrigger.check();

        public override string ToString() => myName;
    }
}
