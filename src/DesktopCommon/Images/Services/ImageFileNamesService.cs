/*
 * Splits an image file name, without its extension, into an identifier and an optional run number.
 */
using System;
using System.IO;

namespace Desktop.Common.Images.Services
{
    public class ImageFileNamesService
    {
        /// <summary>
        /// With no separator, the whole name is the identifier. With separator "_", "A12_3.jpg"
        /// gives identifier "A12" and run number "3".
        /// </summary>
        public ImageFileNameResult GetIdFromFilename(string path, string splitOn = "")
        {
            var result = new ImageFileNameResult
            {
                FilePath = path,
            };

            var fileName = Path.GetFileNameWithoutExtension(path);

            if (String.IsNullOrEmpty(splitOn))
            {
                result.Identifier = fileName;
            }
            else
            {
                var split = fileName?.Split(new string[] {splitOn}, StringSplitOptions.None);
                // The name must split into exactly two parts. "A_1_2" gives three parts, and "A12"
                // gives one, so both return an error with no identifier set.
                if (split == null || split.Length != 2)
                {
                    result.Error = Languages.Language.GetLang("LANG_COULD_NOT_EXTRACT_ID_FROM_FILENAME");
                    return result;
                }

                result.Identifier = split[0];
                result.RunNo = split[1];
            }

            return result;
        }
    }
}
