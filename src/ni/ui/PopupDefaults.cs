namespace ni.ui
{
    // how long a popup stays shown, and how long it waits before it hides, in milliseconds
    public static class PopupDefaults
    {
        public static int getShowTimeout() => 5000;

        public static int getHideTimeout() => 200;
    }
}
