// ストアとサインインのサーバーの代役(ローカル実行とテスト用): 配布する書庫をメモリで組み立てる。
using System.Text;

namespace StoreServer;

/// <summary>
/// 仮の .exe とテキストを無圧縮で入れた zip を作る。
/// 2 ファイル以上に分けるときは zip の分割書庫(.z01 … と最後の .zip)にする。
/// </summary>
internal static class Archives
{
    /// <summary>
    /// Builds a stored, uncompressed zip in memory from two fixed entries, with CRC-32 computed
    /// through the table below. Entry i goes on disk i, capped at the last disk. The central
    /// directory and end record go on the last disk, which is returned first as the .zip.
    /// </summary>
    private static readonly uint[] CrcTable = Enumerable.Range(0, 256).Select(n =>
    {
        var c = (uint)n;
        for (var k = 0; k < 8; k++)
            c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
        return c;
    }).ToArray();

    /// <summary>
    /// 書庫のファイルを返す。先頭は展開に使う .zip(分割時は最後の巻)、続いて .z01 ….
    /// </summary>
    public static List<(string Name, byte[] Bytes)> Build(string fileBase, string folder, string readme, int parts)
    {
        (string Name, byte[] Data)[] entries =
        [
            ($"{folder}/start.exe", Encoding.ASCII.GetBytes($"MZ placeholder executable for {folder}\r\n")),
            ($"{folder}/readme.txt", Encoding.UTF8.GetBytes(readme)),
        ];
        var disks = Enumerable.Range(0, Math.Max(parts, 1)).Select(_ => new MemoryStream()).ToArray();
        var central = new MemoryStream();
        if (disks.Length > 1)
            Write32(disks[0], 0x08074b50); // 分割書庫の印

        for (var i = 0; i < entries.Length; i++)
        {
            var (name, data) = entries[i];
            var disk = Math.Min(i, disks.Length - 1);
            var local = disks[disk];
            var offset = (uint)local.Length;
            var nameBytes = Encoding.UTF8.GetBytes(name);
            var crc = Crc32(data);

            Write32(local, 0x04034b50);
            Write16(local, 10, 0, 0, 0, 0x21); // 版, フラグ, 無圧縮, 時刻, 日付(1980-01-01)
            Write32(local, crc, (uint)data.Length, (uint)data.Length);
            Write16(local, (ushort)nameBytes.Length, 0);
            local.Write(nameBytes);
            local.Write(data);

            Write32(central, 0x02014b50);
            Write16(central, 20, 10, 0, 0, 0, 0x21);
            Write32(central, crc, (uint)data.Length, (uint)data.Length);
            Write16(central, (ushort)nameBytes.Length, 0, 0, (ushort)disk, 0);
            Write32(central, 0, offset);
            central.Write(nameBytes);
        }

        var last = disks[^1];
        var centralOffset = (uint)last.Length;
        central.WriteTo(last);
        Write32(last, 0x06054b50);
        Write16(last, (ushort)(disks.Length - 1), (ushort)(disks.Length - 1), (ushort)entries.Length, (ushort)entries.Length);
        Write32(last, (uint)central.Length, centralOffset);
        Write16(last, 0);

        var files = new List<(string, byte[])> { ($"{fileBase}.zip", last.ToArray()) };
        for (var d = 0; d < disks.Length - 1; d++)
            files.Add(($"{fileBase}.z{d + 1:00}", disks[d].ToArray()));
        return files;
    }

    private static uint Crc32(byte[] data)
    {
        var c = 0xFFFFFFFF;
        foreach (var b in data)
            c = CrcTable[(c ^ b) & 0xFF] ^ (c >> 8);
        return ~c;
    }

    private static void Write16(Stream s, params ushort[] values)
    {
        foreach (var v in values)
            s.Write(BitConverter.GetBytes(v));
    }

    private static void Write32(Stream s, params uint[] values)
    {
        foreach (var v in values)
            s.Write(BitConverter.GetBytes(v));
    }
}
