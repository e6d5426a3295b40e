namespace ElvoVan.Models
{
    /// <summary>
    /// Every reply of the web server wraps its content in data.
    /// </summary>
    public class Response<T>
    {
        public T data { get; set; }
    }
}
