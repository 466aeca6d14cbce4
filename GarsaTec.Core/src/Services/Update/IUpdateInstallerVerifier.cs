/*
 * Opens an installer file, then checks that same stream for checksum, publisher signature and
 * newer version; each check takes the opened FileStream.
 */
using System.IO;
using GarsaTec.Models;

namespace GarsaTec.Services.Update;

public interface IUpdateInstallerVerifier
{
    FileStream Open(string path);
    bool VerifyChecksum(FileStream installer, UpdateVersionInfo updateVersionInfo);
    bool IsSignedByPublisher(FileStream installer);
    bool IsNewerInstaller(FileStream installer, UpdateVersionInfo updateVersionInfo);
}
