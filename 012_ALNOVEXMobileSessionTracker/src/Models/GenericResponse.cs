namespace ALNOVEX.Mobile.SessionTracker.Models
{
    /// <summary>
    /// Envelope of the session tracking replies.
    /// </summary>
    public class GenericResponse<T>
    {
        public string ResponseMessage { get; set; }

        public T ResponseResult { get; set; }
    }
}
