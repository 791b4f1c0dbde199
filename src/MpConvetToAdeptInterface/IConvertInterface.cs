/*
 * Declares two file conversions, Mpjx to Torbevex and back, each returning a success flag.
 */
using System;

namespace MpConvetToAdeptInterface
{
    public interface IConvertInterface
    {
        bool ConvertMpjxFileToTorbevexFile(String inputMpjxFile, String outputAdeptFile);
        bool ConvertTorbevexFileToMpjxFile(String inputAdeptFile, String outputMpjxFile);
    }
}
