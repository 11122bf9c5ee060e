/*
 * Changes the KeyedGetRequest setup into a PUT that uploads a file: the file name fills the path
 * template, and the full local path goes in the body.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.InfoStore;
using System.IO;
namespace Presence2 {
internal class FileUploadRequest2:KeyedGetRequest{
public FileUploadRequest2(FileInfo file){
method=HttpMethod.PUT;
contentType=StringResources.ReadPrefixedString(16583);pathSuffix=string.Format(StringResources.ReadPrefixedString(16622),file.Name);
body[StringResources.ReadPrefixedString(16665)]=file.FullName;
}
}

}
