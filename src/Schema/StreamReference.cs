/*
 * Wraps a stream and hands out independent MemoryStream copies of its content.
 */
using System.IO;

namespace Schema {
   internal class StreamReference {
      private Stream stream;

      internal StreamReference(Game.Work.TableStore table, Stream stream) {
        this.stream = stream;
      }

      internal Stream GetStream() {
        // A seekable source is rewound so each call copies all of it; a non-seekable source is
        // copied from wherever it stands. The copy is rewound so it can be read from the start.
        if(stream.CanSeek) {
          stream.Position = 0;
        }
        MemoryStream copy = new MemoryStream();
        stream.CopyTo(copy);
        copy.Position = 0;
        return copy;
      }
   }
}
