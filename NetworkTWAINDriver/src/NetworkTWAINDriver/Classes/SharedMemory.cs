/*
 * Reads what the TWAIN data source left in a named shared memory mapping (the path of the next
 * page file).
 */
using System.IO.MemoryMappedFiles;
using System.Text;

namespace NetworkTWAINDriver.Classes
{
    public class SharedMemory
    {
        private string name;

        public SharedMemory(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// The text in the first size bytes of the mapping (0: all of it), up to its first NUL;
        /// throws when the mapping does not exist.
        /// </summary>
        public string ReadMessage(uint size)
        {
            using (MemoryMappedFile map = MemoryMappedFile.OpenExisting(name))
            using (MemoryMappedViewAccessor view = map.CreateViewAccessor(0, size, MemoryMappedFileAccess.Read))
            {
                byte[] buffer = new byte[size != 0 ? size : view.Capacity];
                view.ReadArray(0, buffer, 0, buffer.Length);
                string text = Encoding.Default.GetString(buffer);
                int end = text.IndexOf('\0');
                return end < 0 ? text : text.Substring(0, end);
            }
        }
    }
}
