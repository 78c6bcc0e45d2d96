/*
 * Abstracts file storage by name: asynchronous saving of text or a stream, text loading, and an
 * existence check.
 */
using System.IO;
using System.Threading.Tasks;

namespace MistaksInHaramin
{
    public interface ISaveAndLoad
    {
        Task SaveTextAsync(string filename, string text);

        Task SaveAsync(string filename, Stream stream);

        Task<string> LoadTextAsync(string filename);

        bool FileExists(string filename);
    }
}
