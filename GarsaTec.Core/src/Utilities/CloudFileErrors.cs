using System;
using System.ComponentModel;

namespace GarsaTec.Utilities;

/// <summary>
///     Cloud Files (cldflt.sys) のエラーかどうかを判定する<br></br>
///     Win32Exception はそのネイティブエラーコード、それ以外は FACILITY_WIN32 の HRESULT から取り出したコードで判定する
/// </summary>
public static class CloudFileErrors
{
    /// <summary>Cloud Files エラーの Win32 コード範囲の先頭</summary>
    private const int FirstCloudFileError = 358;

    /// <summary>
    /// The range is inclusive: codes 358 through 405 count as Cloud Files errors.
    /// </summary>
    private const int LastCloudFileError = 405;

    /// <summary>Cloud Files エラーかどうかの判定フラグ</summary>
    public static bool IsCloudFileError(Exception error)
    {
        // HRESULTs outside FACILITY_WIN32 map to -1, which is outside the range, so they never
        // match.
        var code = error is Win32Exception w32 ? w32.NativeErrorCode : Win32CodeOf(error.HResult);
        return code >= FirstCloudFileError && code <= LastCloudFileError;
    }

    /// <summary>FACILITY_WIN32 の HRESULT から Win32 コードを取り出す 例: 0x80070170 は 368</summary>
    private static int Win32CodeOf(int hresult)
    {
        // Only HRESULTs whose top 16 bits are 0x8007 (failure, FACILITY_WIN32) are decoded.
        if ((uint)hresult >> 16 != 0x8007)
            return -1;
        return hresult & 0xFFFF;
    }
}
