/*
 * Job states counted from zero, where ready is another name for loaded.
 */
namespace ConvertToPDF
{
    public enum JobStatus
    {
        loaded = 0,
        ready = loaded,
        uploaded = 1,
        converted = 2,
        downloaded = 3,
        error = 4,
        cancelled = 5,
    }
}
