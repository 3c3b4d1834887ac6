/*
 * Builds dotted file names under a folder, and opens a read-write file with a buffer on top.
 */
using System;

namespace Schema {
   using System.IO;

   internal static class FileHelper {
      internal static string CombinePath(params string[] parts) {
        // For ("data", "game", "schema") this gives Path.Combine("data", "game.schema").
        return Path.Combine(parts[0], string.Join(".", parts, 1, parts.Length - 1));
      }

      internal static void OpenFile(string path, FileMode mode, out FileStream file, out BufferedStream buffer) {
        file = new FileStream(path, mode, FileAccess.ReadWrite);
        buffer = new BufferedStream(file);
      }
   }
}
