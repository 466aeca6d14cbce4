/*
 * Carries a download request and the state of the download it starts. DownloadMessage, with its
 * MessageImage and DownloadFile entries, holds the request as it was received. ConvertMessage
 * turns the request into a DownloadWorkTask, which wraps a DownloadWork holding one
 * DownloadFileTask per file. Each file task has its own status and its own DownloadProgressData,
 * whose list of DownloadProgressTimeRecord samples starts empty. DownloadFileOut and DownloadWork
 * repeat the request's fields under camelCase JSON names for output.
 */
using System.Text.Json.Serialization;
using GarsaTec.Constants;

namespace GarsaTec.Models.Messages
{
    public class MessageImage
    {
        public required string Id { get; set; }
        public required string Url { get; set; }
        /// <summary>
        /// Height and Width are text, and ToWorkImage copies them unparsed.
        /// </summary>
        public required string Height { get; set; }
        public required string Width { get; set; }
    }

    public class DownloadFile
    {
        public required string Id { get; set; }
        public required string FileName { get; set; }
        /// <summary>
        /// FileSize is text here, unlike the work-level long ContentsFileSize, and it is copied
        /// into DownloadFileOut without parsing.
        /// </summary>
        public required string FileSize { get; set; }
        public required string FileSizeUnit { get; set; }
        public required string Url { get; set; }
    }

    public class DownloadFileOut
    {
        [JsonPropertyName("id")]
        public required string Id { get; set; }

        [JsonPropertyName("fileName")]
        public required string FileName { get; set; }

        [JsonPropertyName("fileSize")]
        public required string FileSize { get; set; }

        [JsonPropertyName("fileSizeUnit")]
        public required string FileSizeUnit { get; set; }

        [JsonPropertyName("url")]
        public required string Url { get; set; }
    }

    public class DownloadMessage
    {
        public required string WorkNumber { get; set; }
        public required string WorkName { get; set; }
        public required string WorkType { get; set; }
        public required string MakerName { get; set; }
        public required string SaveMakerName { get; set; }
        public required string SaveWorkName { get; set; }
        public required long ContentsFileSize { get; set; }
        public required bool Upgrade { get; set; }
        public required MessageImage ImageThumbnail { get; set; }
        public required MessageImage ImageMain { get; set; }
        public required DownloadFile[] DownloadFiles { get; set; }

    }

    /// <summary>
    ///  Class for each downloaded progress record.
    /// </summary>
    public class DownloadProgressTimeRecord
    {
        [JsonPropertyName("networkSpeed")]
        public required double NetworkSpeed;

        [JsonPropertyName("diskSpeed")]
        public required float DiskSpeed;

        [JsonPropertyName("downloadedFileSize")]
        public required long DownloadedFileSize;

        [JsonPropertyName("percent")]
        public required double Percent;

        [JsonPropertyName("dateTime")]
        public required DateTime DateTime;

    }

    public class DownloadProgressData
    {
        [JsonPropertyName("fileSize")]
        public required long FileSize;

        /// <summary>
        /// ConvertMessage starts every file at FileSize 0 with the unit text "0B".
        /// </summary>
        [JsonPropertyName("fileSizeUnit")]
        public required string FileSizeUnit;

        [JsonPropertyName("averageNetworkSpeed")]
        public required double AverageNetworkSpeed;

        /// <summary>
        /// Each file task gets its own new empty list, so the samples of one file never share a
        /// list with another file.
        /// </summary>
        [JsonPropertyName("downloadProgressTimeRecords")]
        public required List<DownloadProgressTimeRecord> DownloadProgressTimeRecords;

    }

    /// <summary>
    /// Pairs one file with its own status and progress, so each file has a state separate from the
    /// work-level DownloadTaskStatus.
    /// </summary>
    public class DownloadFileTask
    {
        [JsonPropertyName("downloadFile")]
        public required DownloadFileOut DownloadFile;

        [JsonPropertyName("downloadFileStatus")]
        public required DownloadStatusEnum DownloadFileStatus;

        [JsonPropertyName("downloadProgress")]
        public required DownloadProgressData DownloadProgress;
    }

    public class DownloadWork
    {
        [JsonPropertyName("downloadFileTasks")]
        public required DownloadFileTask[] DownloadFileTasks;

        [JsonPropertyName("workNumber")]
        public required string WorkNumber { get; set; }

        [JsonPropertyName("workName")]
        public required string WorkName { get; set; }

        [JsonPropertyName("workType")]
        public required string WorkType { get; set; }

        [JsonPropertyName("makerName")]
        public required string MakerName { get; set; }

        [JsonPropertyName("saveMakerName")]
        public required string SaveMakerName { get; set; }

        [JsonPropertyName("saveWorkName")]
        public required string SaveWorkName { get; set; }

        [JsonPropertyName("contentFileSize")]
        public required long ContentsFileSize { get; set; }

        [JsonPropertyName("imageThumbnail")]
        public required WorkImage ImageThumbnail { get; set; }

        [JsonPropertyName("imageMain")]
        public required WorkImage ImageMain { get; set; }
    }

    /// <summary>
    /// The top-level unit of a download: the work, its overall status, the extraction progress, the
    /// trial flag and the error reason.
    /// </summary>
    public class DownloadWorkTask
    {
        [JsonPropertyName("downloadWork")]
        public required DownloadWork DownloadWork;

        [JsonPropertyName("downloadTaskStatus")]
        public required DownloadStatusEnum DownloadTaskStatus;

        [JsonPropertyName("extractProgress")]
        public required int ExtractProgress;

        [JsonPropertyName("trial")]
        public required bool Trial;

        /// <summary>
        /// The field initializer starts ErrorReason at None, so ConvertMessage does not need to set
        /// it.
        /// </summary>
        [JsonPropertyName("errorReason")]
        public DownloadErrorReason ErrorReason = DownloadErrorReason.None;

        /// <summary>
        /// Builds a new task in the Waiting state: Trial is false, ExtractProgress is 0, and every
        /// file task is Waiting with zero-size progress and no samples. WorkType comes from
        /// categoryName, not from the message's own WorkType. The ?? string.Empty guards cover
        /// required strings that still arrive as null after deserialization. File tasks keep the
        /// order of DownloadFiles, so two files give a two-element array in the same order, and an
        /// empty array gives no file tasks.
        /// </summary>
        public static DownloadWorkTask ConvertMessage(DownloadMessage downloadMessage, string categoryName)
        {
            return new DownloadWorkTask
            {
                Trial = false,
                DownloadWork = new DownloadWork
                {
                    WorkNumber = downloadMessage.WorkNumber ?? string.Empty,
                    WorkName = downloadMessage.WorkName ?? string.Empty,
                    WorkType = categoryName,
                    MakerName = downloadMessage.MakerName ?? string.Empty,
                    SaveMakerName = downloadMessage.SaveMakerName ?? string.Empty,
                    SaveWorkName = downloadMessage.SaveWorkName ?? string.Empty,
                    ContentsFileSize = downloadMessage.ContentsFileSize,
                    ImageThumbnail = ToWorkImage(downloadMessage.ImageThumbnail),
                    ImageMain = ToWorkImage(downloadMessage.ImageMain),
                    DownloadFileTasks = downloadMessage.DownloadFiles
                        .Select(downloadFile => new DownloadFileTask
                            {
                                DownloadFile = new DownloadFileOut
                                {
                                    Id = downloadFile.Id ?? string.Empty,
                                    FileName = downloadFile.FileName ?? string.Empty,
                                    FileSize = downloadFile.FileSize ?? string.Empty,
                                    FileSizeUnit = downloadFile.FileSizeUnit ?? string.Empty,
                                    Url = downloadFile.Url ?? string.Empty
                                },
                                DownloadFileStatus = DownloadStatusEnum.Waiting,
                                DownloadProgress = new DownloadProgressData
                                {
                                    FileSize = 0,
                                    FileSizeUnit = "0B",
                                    AverageNetworkSpeed = 0,
                                    DownloadProgressTimeRecords = []
                                }
                            }).ToArray()
                },
                DownloadTaskStatus = DownloadStatusEnum.Waiting,
                ExtractProgress = 0
            };
        }

        /// <summary>
        /// Copies the four image fields into a new WorkImage and turns null text into "". The image
        /// itself must not be null, because its members are read directly.
        /// </summary>
        private static WorkImage ToWorkImage(MessageImage image)
        {
            return new WorkImage
            {
                Id = image.Id ?? string.Empty,
                Url = image.Url ?? string.Empty,
                Height = image.Height ?? string.Empty,
                Width = image.Width ?? string.Empty
            };
        }
    }
}
