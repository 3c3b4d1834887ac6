namespace ni.utils
{
    // a job to be run later; the scripts only keep a field of it, which nothing sets
    public class DelayedJob
    {
    }
}
