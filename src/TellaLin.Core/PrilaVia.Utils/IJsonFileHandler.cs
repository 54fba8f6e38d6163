/*
 * Contract to read a JSON file into a new-able T and write data back.
 */
namespace PrilaVia.Utils
{
    public interface IJsonFileHandler
    {
        T ParseJsonToObject<T>(string file) where T : class, new();

        void WriteToJsonFile<T>(string file, T data) where T : class;
    }
}
