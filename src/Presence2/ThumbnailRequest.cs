/*
 * Builds a keyed request whose path is a fixed prefix followed by the caller's file path,
 * optionally extended by a size segment. The second constructor also passes the file content and
 * name to the base and uses a different prefix. Apart from that, both build the path the same way
 * and set a retry count of 10000.
 */
using System.Text;
using evlaVo.Messenger.SquareApi;

namespace Presence2
{
    /// <summary>
    /// 이미지를 다운로드하는 요청 Entry.
    /// </summary>
    class ThumbnailRequest : KeyedGetRequest
    {
        /// <summary>
        /// 이미지 다운로드
        /// </summary>
        /// <param name="Path">파일 URL 경로</param>
        /// <param name="isOriginal">원본 다운로드 여부</param>
        /// <param name="size">원본 이미지일경우, 사이즈</param>
        public ThumbnailRequest(string Path, bool isOriginal, ThumbnailSize size = ThumbnailSize.SIZE_239x0)
        {
            // The prefix comes from StringResources and Path is appended as given, without
            // encoding.
            StringBuilder mapping = new StringBuilder(StringResources.ReadPrefixedString(18936)).Append(Path);

            // The size segment is added only when isOriginal is true; otherwise the path is just
            // prefix plus Path and size is ignored.
            if (isOriginal)
            {
                string ThumnailImageSize = string.Empty;
                // Only the three listed sizes map to a segment; any other ThumbnailSize value
                // leaves the string empty, and that empty string is still formatted into the path.
                switch (size)
                {
                    case ThumbnailSize.SIZE_160x160:
                        ThumnailImageSize = StringResources.ReadPrefixedString(18965);
                        break;
                    case ThumbnailSize.SIZE_239x0:
                        ThumnailImageSize = StringResources.ReadPrefixedString(18980);
                        break;
                    case ThumbnailSize.SIZE_0x239:
                        ThumnailImageSize = StringResources.ReadPrefixedString(18991);
                        break;
                }
                mapping.AppendFormat(StringResources.ReadPrefixedString(19002), ThumnailImageSize);
            }

            this.pathSuffix = mapping.ToString();
            // Sets the base's retry count to 10000 for this download.
            this.retryCount = 10000;
        }

        /// <summary>
        /// 이미지 다운로드. 파일 내용과 함께 요청할 때
        /// </summary>
        /// <param name="path">파일 URL 경로</param>
        /// <param name="fileName">파일 명</param>
        /// <param name="fileContent">파일 내용</param>
        /// <param name="isOriginal">원본 다운로드 여부</param>
        /// <param name="size">원본 이미지일경우, 사이즈</param>
        public ThumbnailRequest(string path, string fileName, byte[] fileContent, bool isOriginal, ThumbnailSize size = ThumbnailSize.SIZE_239x0)
            : base(fileContent, fileName)
        {
            // Builds the path the same way as the first constructor but with a different prefix,
            // after the base constructor has received fileContent and fileName.
            StringBuilder mapping = new StringBuilder(StringResources.ReadPrefixedString(19023)).Append(path);

            if (isOriginal)
            {
                string ThumnailImageSize = string.Empty;
                // The same three-case mapping as above, so an unlisted size yields an empty
                // segment.
                switch (size)
                {
                    case ThumbnailSize.SIZE_160x160:
                        ThumnailImageSize = StringResources.ReadPrefixedString(18965);
                        break;
                    case ThumbnailSize.SIZE_239x0:
                        ThumnailImageSize = StringResources.ReadPrefixedString(18980);
                        break;
                    case ThumbnailSize.SIZE_0x239:
                        ThumnailImageSize = StringResources.ReadPrefixedString(18991);
                        break;
                }
                mapping.AppendFormat(StringResources.ReadPrefixedString(19002), ThumnailImageSize);
            }

            this.pathSuffix = mapping.ToString();
            // Uses the same retry count of 10000 as the first constructor.
            this.retryCount = 10000;
        }
    }
}
