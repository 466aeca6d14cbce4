/*
 * Decides whether a file on disk carries a valid Authenticode signature from one expected
 * publisher. The path overload opens the file for shared reading and passes the stream to the
 * stream overload. The stream overload first asks Windows to verify the signature and chain
 * through WinVerifyTrust. It then reads the signing certificate from the file and compares the
 * subject's common name, organization and country with the expected values. Every failure,
 * including any exception, is logged as a warning and returned as false, so callers only need the
 * boolean.
 */
using Microsoft.Win32.SafeHandles;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace GarsaTec.Services.Update
{
    /// <summary>
    /// 署名の発行者の情報
    /// </summary>
    public sealed record ExpectedPublisher(string CommonName, string Organization, string Country);

    /// <summary>
    /// Authenticode 署名の検証
    /// </summary>
    public static class AuthenticodeVerifier
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 更新ツールの署名者
        /// </summary>
        public static readonly ExpectedPublisher EvnelinNestPublisher = new(CommonName: "Brabedor Inc", Organization: "Brabedor Inc", Country: "JP");

        /// <summary>
        /// 発行者の属性
        /// </summary>
        private static readonly Oid CommonNameOid = new("2.5.4.3");
        private static readonly Oid OrganizationOid = new("2.5.4.10");
        private static readonly Oid CountryOid = new("2.5.4.6");

        /// <summary>
        /// WINTRUST_DATA
        /// Wintrust.h
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WinTrustData
        {
            /// <summary>
            /// Field order and widths follow WINTRUST_DATA in sequential layout. WinVerifyTrust
            /// reads this block by offset, so reordering or retyping a field breaks the call.
            /// </summary>
            public uint cbStruct;
            public nint pPolicyCallbackData;
            public nint pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public nint pFile;
            public uint dwStateAction;
            /// <summary>
            /// Set by the verify call and read back by the close call, which is why the same struct
            /// instance is reused for both calls.
            /// </summary>
            public nint hWVTStateData;
            public nint pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
            public nint pSignatureSettings;
        }

        /// <summary>
        /// WINTRUST_FILE_INFO
        /// Wintrust.h
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WinTrustFileInfo
        {
            /// <summary>
            /// Sequential layout of WINTRUST_FILE_INFO. The path is marshalled as a native wide
            /// string when the struct is copied into unmanaged memory.
            /// </summary>
            public uint cbStruct;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pcwszFilePath;
            public nint hFile;
            public nint pgKnownSubject;
        }

        /// <summary>
        /// Passed as the window handle to WinVerifyTrust, which the Win32 API treats as having no
        /// interactive user, so no trust dialog can appear.
        /// </summary>
        private static readonly nint InvalidHandleValue = new(-1);

        /// <summary>
        /// WINTRUST_ACTION_GENERIC_VERIFY_V2
        /// Wintrust.h
        /// </summary>
        private static readonly Guid WintrustActionGenericVerifyV2 = new("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");

        /// <summary>
        /// WINTRUST_DATA のオプション
        /// Wintrust.h
        /// </summary>
        private const uint WTD_UI_NONE = 2;
        private const uint WTD_REVOKE_NONE = 0;
        private const uint WTD_REVOKE_WHOLECHAIN = 1;
        private const uint WTD_CHOICE_FILE = 1;
        private const uint WTD_STATEACTION_VERIFY = 1;
        private const uint WTD_STATEACTION_CLOSE = 2;
        private const uint WTD_REVOCATION_CHECK_NONE = 0x00000010;
        private const uint WTD_REVOCATION_CHECK_CHAIN_EXCLUDE_ROOT = 0x00000080;
        private const uint WTD_DISABLE_MD2_MD4 = 0x00002000;

        /// <summary>
        /// WinVerifyTrust
        /// Wintrust.h
        /// </summary>
        [DllImport("wintrust.dll", EntryPoint = "WinVerifyTrust", ExactSpelling = true, CharSet = CharSet.Unicode)]
        private static extern uint WinVerifyTrust(nint hwnd, ref Guid pgActionID, ref WinTrustData pWVTData);

        /// <summary>
        /// 信頼チェーンの構築と証明書の検査を行う
        /// 証明書ストアを成立させるWINDOWSの安定状態な信頼情報をチェックする
        /// </summary>
        public static bool IsSignedByExpectedPublisher(string path, ExpectedPublisher expected, bool checkRevocation = true)
        {
            try
            {
                // FileShare.Read lets other readers open the file but refuses writers while the
                // stream is open, so the content cannot be rewritten through another handle during
                // the checks.
                using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                return IsSignedByExpectedPublisher(stream, expected, checkRevocation);
            }
            catch (Exception exception)
            {
                // The stream overload already catches exceptions thrown during verification, so
                // this handler mostly sees failures to open the file, such as a missing, locked or
                // inaccessible path.
                Logger.Warn(exception, "Authenticode: ファイルを開けませんでした");
                return false;
            }
        }

        /// <summary>
        /// 信頼チェーンの構築と証明書の検査を行う
        /// 証明書ストアを成立させるWINDOWSの安定状態な信頼情報をチェックする
        /// </summary>
        public static bool IsSignedByExpectedPublisher(FileStream stream, ExpectedPublisher expected, bool checkRevocation = true)
        {
            try
            {
                // The signature and trust chain are checked before the publisher. Only 0 means the
                // file is signed and trusted; any other value is an error code and ends the check
                // here.
                var error = WinVerifyTrustFile(stream.SafeFileHandle, stream.Name, checkRevocation);

                // ダメなら終了
                if (error != 0)
                {
                    // The code is printed as eight hex digits, so an error of 0x1A logs as
                    // 0x0000001A.
                    Logger.Warn($"Authenticode: 署名の検証に失敗しました (0x{error:X8})");
                    return false;
                }

                // 証明書ストア問題なしなら、依存関係も問題なし
                using var certificate = new X509Certificate2(X509Certificate.CreateFromSignedFile(stream.Name));

                // 発行者がDLsiteNestかどうか
                if (!MatchesPublisher(certificate.SubjectName, expected))
                {
                    Logger.Warn($"Authenticode: 署名者が一致しません ({certificate.Subject})");
                    return false;
                }

                // Reached only when Windows trusts the signature and the signer's subject matches
                // all three expected attributes.
                return true;
            }
            catch (Exception exception)
            {
                // Also covers the certificate read throwing when the file has no embedded
                // signature. The failure is reported as an unverified file instead of being
                // propagated.
                Logger.Warn(exception, "Authenticode: 署名の検証中に例外が発生しました");
                return false;
            }
        }

        /// <summary>
        /// 発行者情報の属性
        /// </summary>
        public static bool MatchesPublisher(X500DistinguishedName subject, ExpectedPublisher expected)
        {
            // Each value stays null until its attribute is seen. A second occurrence rejects the
            // subject, so a subject such as CN=A, CN=B cannot pass just because one of its values
            // equals the expected one.
            string? commonName = null;
            string? organization = null;
            string? country = null;

            // Attributes other than these three are skipped, so extra parts such as locality or
            // organizational unit do not change the result. The duplicate checks do not depend on
            // enumeration order.
            foreach (var relativeName in subject.EnumerateRelativeDistinguishedNames(reversed: true))
            {
                // A multi-valued relative name (several attributes joined with +) is rejected
                // outright, because the single-element accessors below require exactly one
                // element.
                if (relativeName.HasMultipleElements)
                {
                    return false;
                }

                // OIDs are compared by their dotted string values, not by object identity.
                var attribute = relativeName.GetSingleElementType().Value;
                var value = relativeName.GetSingleElementValue();

                if (attribute == CommonNameOid.Value)
                {
                    if (commonName is not null) { return false; }
                    commonName = value;
                }
                else if (attribute == OrganizationOid.Value)
                {
                    if (organization is not null) { return false; }
                    organization = value;
                }
                else if (attribute == CountryOid.Value)
                {
                    if (country is not null) { return false; }
                    country = value;
                }
            }

            // Comparison is ordinal and case-insensitive. An attribute missing from the subject
            // stays null and fails against a non-null expected value. Example: CN=X, O=X, C=jp,
            // L=Y matches the expected (X, X, JP), while CN=X, O=X with no C fails.
            return StringComparer.OrdinalIgnoreCase.Equals(commonName, expected.CommonName)
                && StringComparer.OrdinalIgnoreCase.Equals(organization, expected.Organization)
                && StringComparer.OrdinalIgnoreCase.Equals(country, expected.Country);
        }

        /// <summary>
        /// WinVerifyTrust に渡す WINTRUST_FILE_INFO / WINTRUST_DATA を組み立てて呼ぶ
        /// </summary>
        private static uint WinVerifyTrustFile(SafeFileHandle handle, string path, bool checkRevocation)
        {
            // Only the raw handle value is copied here. The DangerousAddRef below is what keeps
            // the handle from being closed while native code holds this value.
            var fileInfo = new WinTrustFileInfo
            {
                cbStruct = (uint)Marshal.SizeOf<WinTrustFileInfo>(),
                pcwszFilePath = path,
                hFile = handle.DangerousGetHandle(),
                pgKnownSubject = nint.Zero,
            };

            // Unmanaged block for WINTRUST_FILE_INFO. The finally block frees it together with the
            // path string that StructureToPtr allocates inside it.
            var fileInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf<WinTrustFileInfo>());
            // Becomes true only if DangerousAddRef actually takes a reference, so the finally
            // block releases exactly what was acquired.
            var referenceHeld = false;

            try
            {
                // StructureToPtr およびカーネル側のWINDOWSの安定状態な信頼情報チェック中に、削除されないようにする
                handle.DangerousAddRef(ref referenceHeld);

                // 呼び出し時に fileInfo に一時退避し、同期呼び出し中は固定される
                Marshal.StructureToPtr(fileInfo, fileInfoPtr, fDeleteOld: false);

                // With revocation on, the whole chain is checked for revocation except the root.
                // With it off, both the revocation field and the provider flag turn checking off.
                // MD2 and MD4 hashes are refused either way.
                var trustData = new WinTrustData
                {
                    cbStruct = (uint)Marshal.SizeOf<WinTrustData>(),
                    dwUIChoice = WTD_UI_NONE,
                    fdwRevocationChecks = checkRevocation ? WTD_REVOKE_WHOLECHAIN : WTD_REVOKE_NONE,
                    dwUnionChoice = WTD_CHOICE_FILE,
                    pFile = fileInfoPtr,
                    dwStateAction = WTD_STATEACTION_VERIFY,
                    dwProvFlags = WTD_DISABLE_MD2_MD4 | (checkRevocation ? WTD_REVOCATION_CHECK_CHAIN_EXCLUDE_ROOT : WTD_REVOCATION_CHECK_NONE),
                };
                
                // 確認
                var action = WintrustActionGenericVerifyV2;
                // Verify pass. On return, hWVTStateData inside trustData holds provider state that
                // a matching close call must release.
                var result = WinVerifyTrust(InvalidHandleValue, ref action, ref trustData);

                // 次の動作を WTD_STATEACTION_CLOSE に切り替えると、WINTRUST_ACTION_GENERIC_VERIFY_V2 の cleanup が走る
                // WTD_STATEACTION_CLOSE の同じ呼び出しを行うために、trustData の pFile が fileInfoPtr に保持されていたことを利用
                trustData.dwStateAction = WTD_STATEACTION_CLOSE;
                // The close call's return value is ignored; only the verify result decides the
                // outcome.
                WinVerifyTrust(InvalidHandleValue, ref action, ref trustData);
                return result;
            }
            finally
            {
                // The path string inside the block is freed before the block itself; the reverse
                // order would read freed memory.
                Marshal.DestroyStructure<WinTrustFileInfo>(fileInfoPtr);
                Marshal.FreeHGlobal(fileInfoPtr);

                // Stays false if DangerousAddRef threw before taking a reference, so nothing is
                // released then.
                if (referenceHeld)
                {
                    handle.DangerousRelease();
                }
            }
        }
    }
}
