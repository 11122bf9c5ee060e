/*
 * Downloads a profile picture for a contact and exposes it as an Image in PhotoResult.
 * DeserializeResponse records the status code and one header value, then reads the whole body into
 * a byte buffer that grows in fixed chunks. OnResult trims that buffer to the bytes read and
 * decodes it, relying on the buffer, read count and status code left behind by the first step.
 * Error bodies are parsed as file-server errors, and their code and message are copied into
 * PhotoResult.
 */
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Picture;
using System;
using System.Drawing;
using System.IO;
using System.Net;

namespace Presence2
{
    internal class ProfilePhotoRequest : ApiRequestBase<PictureLink, BaseJsonEntry>
    {
        /// <summary>
        /// Initial buffer size and also the step by which the buffer grows.
        /// </summary>
        private const int MAX_READ_BUFFER_CHUNK_SIZE = 1024;

        /// <summary>
        /// Null when the given contact is not a Contact.
        /// </summary>
        private Contact _Contact;

        //Response
        private int iReadIndex;
        private byte[] brResponseImage;

        private int iLength;


        private string sContentType;

        internal SquarePhotoSearchResult PhotoResult = new SquarePhotoSearchResult();

        internal ProfilePhotoRequest(IContact info)
        {
            this.Mode = RequestKind.PROFILE_PHOTO;
            this.Request = new PictureLink(info.ProfileImageUrl);
            this._Contact = info as Contact;

            this.iReadIndex = 0;
            this.brResponseImage = new byte[ProfilePhotoRequest.MAX_READ_BUFFER_CHUNK_SIZE];

            this.PhotoResult.Body = null;
            this.PhotoResult.Url = info.Uri;
        }

        internal ProfilePhotoRequest(IContact info, PictureType pictureType)
        {
            this.Mode = RequestKind.PROFILE_PHOTO;
            this.Request = new PictureLink(info.ProfileImageUrl, pictureType);
            this._Contact = info as Contact;

            this.iReadIndex = 0;
            this.brResponseImage = new byte[ProfilePhotoRequest.MAX_READ_BUFFER_CHUNK_SIZE];

            this.PhotoResult.Body = null;
            this.PhotoResult.Url = info.Uri;
        }

        protected override BaseJsonEntry DeserializeResponse(HttpWebResponse response)
        {
            this.StatusCode = response.StatusCode;
            this.PhotoResult.StatusCode = response.StatusCode;
            this.sContentType = response.Headers[StringResources.ReadPrefixedString(32126)];
            
            #region Receiver

            this.iLength = this.brResponseImage.Length;
            
            using (Stream stream = response.GetResponseStream())
            {
                iReadIndex = 0;
                int iRead = 0;

                do
                {
                    // A full buffer grows by one chunk and its content is copied over. For a
                    // 1500-byte body, the loop reads up to 1024 bytes, grows to 2048, reads the
                    // remaining 476, and ends on a zero-byte read with iReadIndex at 1500.
                    if (iLength == iReadIndex)
                    {
                        iLength = this.brResponseImage.Length + ProfilePhotoRequest.MAX_READ_BUFFER_CHUNK_SIZE;
                        byte[] brAlloc = new byte[this.brResponseImage.Length + ProfilePhotoRequest.MAX_READ_BUFFER_CHUNK_SIZE];
                        Buffer.BlockCopy(this.brResponseImage, 0, brAlloc, 0, this.brResponseImage.Length);
                        this.brResponseImage = brAlloc;
                    }

                    iRead = stream.Read(this.brResponseImage, iReadIndex, iLength - iReadIndex);

                    if (0 == iRead) // EOF
                        break;

                    iReadIndex += iRead;

                } while (0 != iRead);
            }

            #endregion

            // No JSON entry is produced, so OnResult receives null here and works from the fields
            // set above.
            return null;
        }

        protected override bool OnResult(BaseJsonEntry result)
        {
            this.PhotoResult.StatusCode = this.StatusCode;
            // A 204 reply returns false and leaves Body null.
            if(StatusCode == HttpStatusCode.NoContent)
                return false;

            byte[] brPureResponseContent;

            if (this.iReadIndex == this.iLength)
            {
                brPureResponseContent = this.brResponseImage;
            }
            else
            {
                // Copies only the iReadIndex bytes actually read, since the rest of the buffer is
                // unused capacity.
                brPureResponseContent = new byte[this.iReadIndex];
                Buffer.BlockCopy(this.brResponseImage, 0, brPureResponseContent, 0, this.iReadIndex);
            }

            MemoryStream memoryStream = new MemoryStream(brPureResponseContent);
            // Image.FromStream throws when the bytes are not a readable image; the stream is not
            // disposed, and GDI+ needs it open while an image built from it is in use.
            Image img = Image.FromStream(memoryStream);
            this.PhotoResult.Body = img;

            // Body is set for any non-204 status, but Success is true only for 200.
            this.PhotoResult.Success = this.PhotoResult.StatusCode == HttpStatusCode.OK ? true : false;

            return true;
        }

        protected override bool HandleErrorBody(string responseString, out bool bParsingPass)
        {
            // Parsed before the base handler so its code and message are at hand in both branches
            // below.
            FileServerErrorResponseEntry errorDefaultResult = JSONString.ParseContent<FileServerErrorResponseEntry>(responseString);

            bool bResult = base.HandleErrorBody(responseString, out bParsingPass);

            if (!bParsingPass)
            {
                bResult = false;
                bParsingPass = true;

                // Only these five error codes are stored and treated as handled; any other code or
                // an unparseable body sets bParsingPass back to false.
                if (errorDefaultResult != null && ((errorDefaultResult.errorCode == "9008") ||
                    (errorDefaultResult.errorCode == "9011") ||
                    (errorDefaultResult.errorCode == "9014") ||
                    (errorDefaultResult.errorCode == "40000") ||
                    (errorDefaultResult.errorCode == "9016")
                    ))
                {
                    this.PhotoResult.ErrorCode = errorDefaultResult.errorCode;
                    this.PhotoResult.ErrorMessage = errorDefaultResult.errorMessage;
                }
                else
                {
                    bParsingPass = false;
                }
            }
            else
            {
                // When the base handler parsed the body, the file-server code and message are
                // still copied into PhotoResult.
                this.PhotoResult.ErrorCode = errorDefaultResult.errorCode;
                this.PhotoResult.ErrorMessage = errorDefaultResult.errorMessage;
            }
            return bResult;
        }
        
    }
}
