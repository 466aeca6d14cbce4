/*
 * Lists records and saves one download's path and exe flag; the time source is passed in on each
 * call.
 */
using System;
using System.Collections.Generic;
using GarsaTec.Models.LiteDB;
using GarsaTec.Models.Messages;

namespace GarsaTec.Services.Download;

// Download record store.
public interface IDownloadRecordStore
{
    IEnumerable<ProductAdditionalInfo> GetAll();

    void SetDownloadInfo(DownloadWork downloadWork, string path, bool hasExe, TimeProvider timeProvider);
}
