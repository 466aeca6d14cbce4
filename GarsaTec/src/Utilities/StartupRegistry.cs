/*
 * Reads and toggles launch at sign-in through a value under the current user's Run registry key,
 * named after the assembly's product name and holding the quoted process path.
 */
using Microsoft.Win32;
using System.Diagnostics;
using System.Reflection;

namespace GarsaTec.Utilities;

public class StartupRegistry
{
    private string _productName;
    private string _exePath;

    private readonly string _keyName = @"Software\Microsoft\Windows\CurrentVersion\Run";

    public StartupRegistry()
    {
        FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

        _productName = fvi.ProductName;
        _exePath = Environment.ProcessPath;
    }

    /// <summary>
    /// 起動時の状態を取得
    /// </summary>
    /// <returns>起動時 true,起動しない場合 false</returns>
    public bool GetStartupCondition()
    {
        // レジストリキー取得
        using RegistryKey regkey = Registry.CurrentUser.OpenSubKey(_keyName);

        // Only the presence of the value counts; a missing key or missing value gives false.
        return regkey?.GetValue(_productName) is not null;
    }

    public void SetStartupCondition(bool enabled)
    {
        // レジストリキー取得
        using RegistryKey regkey = Registry.CurrentUser.OpenSubKey(_keyName, true);
        if (enabled)
        {
            // The path is quoted so that a path containing spaces is read as one command.
            regkey.SetValue(_productName, $"\"{_exePath}\"");
        }
        else
        {
            regkey?.DeleteValue(_productName, false);
        }

        regkey?.Close();
    }

}
