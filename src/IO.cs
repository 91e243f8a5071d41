/*
 * Static helpers read, write, copy, list and delete files and folders, run shell or cmd processes
 * and store values in PlayerPrefs or the platform keychain, and two ThreadBase workers extract zip
 * archives. DortaviaUnzip reads an archive from a path and writes its entries under clientURL,
 * skipping entries that resolve outside it. UnzipToCache decrypts an archive held in memory into a
 * name-to-bytes dictionary. Both workers push the exception to errorCall or a completion message
 * to completeCall, then call killThread. The listing methods share one static ArrayList that each
 * call clears and refills.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;

using CRC;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

/// <summary>
/// Static file, folder and process helpers. useStaticFileChecks picks the File/Directory static checks (true) or
/// FileInfo/DirectoryInfo (false).
/// </summary>
public class DortaviaIO
{
    public static bool useStaticFileChecks = true;
    

    /// <summary>
    /// Reads the whole file with one Read call into a buffer sized to the stream length. Returns
    /// null when exitFile reports the file missing, or after logging an exception from opening or
    /// reading.
    /// </summary>
    public static byte[] readFileByte(string fileName)
    {

        if (!exitFile(fileName))
        {
            return null;
        }

        try
        {
            FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            byte[] res = new byte[stream.Length];
            stream.Read(res, 0, (int)stream.Length);
            if (stream != null)
                stream.Close();
            return res;

        }
        catch (Exception e)
        {
            DortaviaDebug.Log(e.ToString());
        }
        return null;
    }

    public static void writePng(string url1, string url2)
    {
        // An existing target is left untouched; only a missing one is written from the Resources
        // texture at url1.
        if (exitFile(url2))
        {
            return;
        }
        Texture2D col = Resources.Load<Texture2D>(url1);
        byte[] bytes = col.EncodeToPNG();


        FileStream f = new FileStream(url2, FileMode.CreateNew, FileAccess.Write);
        BinaryWriter bw = new BinaryWriter(f);
        bw.Write(bytes, 0, bytes.Length);
        bw.Close();
        f.Close();
    }

    public static void writePngBytes(byte[] pics, string url2)
    {
        // Deleting first is needed because FileMode.CreateNew throws when the file already exists.
        DeleteFile(url2);

        FileStream f = new FileStream(url2, FileMode.CreateNew, FileAccess.Write);
        BinaryWriter bw = new BinaryWriter(f);
        bw.Write(pics, 0, pics.Length);
        bw.Close();
        f.Close();
    }

    public static bool exitFile(string path)
    {
        //WP 无法CreateDirectory，也无法File.exist无法判断
        if (useStaticFileChecks)
        {
            try
            {
                return File.Exists(path);
            }
            catch (Exception)
            {
                return false;
            }
        }
        else
        {
            try
            {
                FileInfo fi = new FileInfo(path);
                return fi.Exists;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }
    /// <summary>
    /// 路径位于热更缓存目录下时，返回true
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static bool exitFile2(string path)
    {
        // Matches the cache path anywhere in the string, not only as a prefix, and never touches
        // the disk.
        if (path.IndexOf(DortaviaLuaUtil._cachePath) != -1) return true;
        return false;
    }

    public static bool exitDir(string path)
    {
        if (useStaticFileChecks)
        {
            // Only the FileInfo/DirectoryInfo branch wraps its check in try and maps exceptions to
            // false.
            return Directory.Exists(path);
        }
        else
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(path);
                return di.Exists;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }

    /// <summary>
    /// Creates missing parent folders. For an existing file, exist=true leaves it unchanged,
    /// append=true adds to the end, and otherwise the content is replaced. info is always followed
    /// by a newline, so CreateFile(p, "") writes one empty line. For example, appending "a" to a
    /// file holding "x" plus a newline gives "x", "a", each on its own line. Any exception is
    /// logged as a warning with the path.
    /// </summary>
    public static void CreateFile(string path, string info, bool append = false, bool exist = false)
    {
        try
        {
            StreamWriter writer;
            FileInfo fileInfo = new FileInfo(path);

            if (!fileInfo.Exists)
            {
                if (!fileInfo.Directory.Exists)
                {
                    Directory.CreateDirectory(fileInfo.Directory.FullName);
                }
                writer = fileInfo.CreateText();
            }
            else
            {
                //只检查
                if (exist == true)
                {
                    return;
                }
                if (append)
                {
                    writer = fileInfo.AppendText();
                }
                else
                {
                    writer = fileInfo.CreateText();
                }
            }

            writer.WriteLine(info);
            writer.Close();
            writer.Dispose();
        }
        catch (Exception)
        {
            DortaviaDebug.LogWarning("createfile error", path);

        }
    }

    public static long getFileSize(string path)
    {
        FileInfo fi = new FileInfo(path);
        if (fi.Exists)
        {
            return fi.Length;
        }
        // A missing file and an empty file both give 0.
        return 0;
    }
    //单位K
    public static int getFileSizeByK(string path)
    {
        FileInfo fi = new FileInfo(path);
        if (fi.Exists)
        {
            // Integer division truncates, so 1536 bytes gives 1 and files under 1024 bytes give 0.
            long k = fi.Length / ConvertUtils.intToLong(1024);
            return ConvertUtils.longToInt(k);
        }
        return 0;
    }

    public static void CreateFileByByte(string path, byte[] b)
    {
        try
        {
            FileInfo fileInfo = new FileInfo(path);
            // Parent folders go through createDirectory, which also clears their ReadOnly
            // attribute; File.Create then replaces any existing content.
            if (!fileInfo.Directory.Exists)
            {
                createDirectory(fileInfo.Directory.FullName);
            }

            using (FileStream fs = File.Create(path))
            {
                fs.Write(b, 0, b.Length);
                fs.Close();
            }

        }
        catch (Exception e)
        {
            DortaviaDebug.LogWarning(e.ToString());
        }
    }


    public static string LoadFile(string path)
    {
        StreamReader sr = null;
        try
        {
            sr = File.OpenText(path);
        }
        catch (Exception)
        {
            DortaviaDebug.Log("path not exist,",path);
            // A path that cannot be opened gives an empty string, the same result as an empty
            // file.
            return string.Empty;
        }

        string str = sr.ReadToEnd();
        sr.Close();
        sr.Dispose();
        return str;
    }

    /// <summary>
    /// Returns true only when a file existed and was deleted; a null or empty path, a missing file
    /// or a failed delete give false.
    /// </summary>
    public static bool DeleteFile(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return false;
        }
        try
        {
            FileInfo fi = new FileInfo(path);
            if (fi.Exists)
            {
                File.Delete(path);
                return true;
            }
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogWarning(ex.Message);
        }
        return false;
    }

    public static void DeleteDir(string path,bool onlyDelFile = false)
    {
        try
        {
            // Files are removed before subfolders because Directory.Delete without recursion needs
            // an empty folder. The recursive calls use the default onlyDelFile=false, so every
            // subfolder is removed whole. An exception stops the walk where it is and is only
            // logged.
            string[] files = Directory.GetFiles(path);
            string tmp = string.Empty;
            for (int i = 0; i < files.Length; i++)
            {
                tmp = files[i];
                File.Delete(tmp);
            }

            // With onlyDelFile, only the files directly in path go; subfolders and path itself
            // remain.
            if(onlyDelFile)
            {
                return;
            }

            files = Directory.GetDirectories(path);
            for (int i = 0; i < files.Length; i++)
            {
                tmp = files[i];
                DeleteDir(tmp);
            }
            Directory.Delete(path);
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogWarning(ex.Message);
        }
    }


    /// <summary>
    /// 打开文件夹
    /// </summary>
    public static void openFole(string s)
    {
        System.Diagnostics.Process.Start(s);
    }

    public static void createDirectory(string s)
    {
        DirectoryInfo folder = new DirectoryInfo(s);
        // Runs only when no file exists at s. One missing parent level is created explicitly,
        // although Directory.CreateDirectory creates every missing level anyway.
        if (!File.Exists(s))
        {
            if (!Directory.Exists(folder.Parent.FullName))
            {
                Directory.CreateDirectory(folder.Parent.FullName);
                //修改父文件夹访问权限为完全访问（push会失败）
                File.SetAttributes(folder.Parent.FullName, FileAttributes.Directory);
                File.SetAttributes(folder.Parent.FullName, File.GetAttributes(folder.Parent.FullName) & ~FileAttributes.ReadOnly);
            }
            Directory.CreateDirectory(folder.FullName);
            //修改当前文件夹访问权限为完全访问（push会失败）
            File.SetAttributes(folder.FullName, FileAttributes.Directory);
            File.SetAttributes(folder.FullName, File.GetAttributes(folder.FullName) & ~FileAttributes.ReadOnly);
        }
    }

    
    //get all fileinfo
    public static ArrayList allFile_a = new ArrayList();

    /// <summary>
    /// Each arg is compared with FileInfo.Extension, dot included, through ArrayList.IndexOf, which
    /// uses case-sensitive string equality. With no args every file is listed. Names containing
    /// ".meta" anywhere are always dropped. Example: getAllFile(dir, ".png") over a.png, a.png.meta
    /// and b.txt returns only a.png. The one-arg and many-arg branches build the same list.
    /// </summary>
    public static ArrayList getAllFile( string path, params object[] args)
    {
        allFile_a.Clear();
        
        if (string.IsNullOrEmpty(path))
        {
            return allFile_a;
        }

        DirectoryInfo info = new DirectoryInfo(path);
        if (!info.Exists)
        {
            return allFile_a;
        }


        ArrayList extensions = new ArrayList();
        if (args.Length == 1)
        {
            extensions.Add(args[0]);
            ListFiles(info, extensions);
        }
        else
        {
            for (int i = 0; i < args.Length; i++)
            {
                extensions.Add(args[i]);
            }
            ListFiles(info, extensions);
        }
        return allFile_a;

    }

    static void ListFiles(FileSystemInfo info, ArrayList extensions)
    {
        if (!info.Exists)
        {
            return;
        }
        // Depth-first walk: a folder's files are added before its subfolders are visited.
        foreach (FileInfo i in ((DirectoryInfo)info).GetFiles())
        {
            if (extensions.Count > 0)
            {
                if (extensions.IndexOf(i.Extension) != -1 && i.Name.IndexOf(".meta") == -1)
                {
                    allFile_a.Add(i);
                }
            }
            else
            {
                if (i.Name.IndexOf(".meta") == -1)
                    allFile_a.Add(i);
            }
        }

        foreach (DirectoryInfo dirInfo in ((DirectoryInfo)info).GetDirectories())
        {
            ListFiles(dirInfo, extensions);
        }
    }
    



    public static ArrayList getAllDirectory(string path)
    {
        allFile_a.Clear();

        if (string.IsNullOrEmpty(path))
        {
            return allFile_a;
        }

        DirectoryInfo info = new DirectoryInfo(path);
      
        if (!info.Exists)
        {
            return allFile_a;
        }
        listDirectory(info);
        return allFile_a;

    }

    static void listDirectory(DirectoryInfo di)
    {
        // Adds every descendant folder in pre-order; the starting folder itself is not included.
        foreach (DirectoryInfo dirInfo in di.GetDirectories())
        {
            allFile_a.Add(dirInfo);
            listDirectory(dirInfo);
        }
    }

    public static string getDesktopPath()
    {
        return Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
    }

	/// <summary>
	/// Lowercase extension whitelist used by CopyDirectory when include is true; it is filled once
	/// by the static constructor.
	/// </summary>
	private static ArrayList copyFileExt_a;

	static DortaviaIO()
	{
		ArrayList fileExtTem = new ArrayList ();
		fileExtTem.Add(".jpg");
		fileExtTem.Add(".png");
		fileExtTem.Add(".xml");
		fileExtTem.Add(".txt");
        fileExtTem.Add(".assetbundle");
        fileExtTem.Add (".lua");
		fileExtTem.Add(".cs");
		fileExtTem.Add(".wav");
		fileExtTem.Add(".mp3");
        //新游
        fileExtTem.Add(".ogg");
        fileExtTem.Add(".dll");
        fileExtTem.Add(".mp4");
        copyFileExt_a = fileExtTem;
	}
    /// <summary>
    /// Overwrites f2 and creates its folder first. A missing source only logs a warning, and a
    /// failing copy is silently ignored.
    /// </summary>
    public static void copyFile(string f1, string f2)
    {

        FileInfo fi = new FileInfo(f1);
        if (fi.Exists)
        {
            FileInfo fi2 = new FileInfo(f2);
            if (!fi2.Directory.Exists)
            {
                createDirectory(fi2.Directory.FullName);
            }
            try
            {
                fi.CopyTo(f2, true);
            }
            catch (Exception)
            {
            }
        }
        else
        {
            UnityEngine.Debug.LogWarning("copyFile,not find," + f1);
        }
    }
    /// <summary>
    ///拷贝目录下的所有的文件到指定下。 
    /// </summary>
    /// <param name="sourcePath"></param>
    /// <param name="destinationPath"></param>
    public static void CopyDirectory(string sourcePath, string destinationPath, bool isMove = false,bool include = true)
    {
        DirectoryInfo info = new DirectoryInfo(sourcePath);
        if (!info.Exists)
        {
            return;
        }
        // 创建子目录
        if (!Directory.Exists(destinationPath))
        {
            Directory.CreateDirectory(destinationPath);
        }
        // 拷贝文件 
        foreach (FileSystemInfo fsInfo in info.GetFileSystemInfos())
        {
            // Any entry, file or folder, for which StringUtils.isChinaChar returns true on its
            // name is skipped.
            if (StringUtils.isChinaChar(fsInfo.Name))
            {
                continue;
            }
            string destName = Path.Combine(destinationPath, fsInfo.Name);
            FileInfo fi = new FileInfo(destName);
            // FullName normalises the combined path before it is used as the copy or move target.
            destName = fi.FullName;
            if (fsInfo is FileInfo)
            {
                if (include)
                {
                    // The extension is lowercased first, so "A.PNG" matches ".png"; files whose
                    // extension is not listed are left where they are.
                    if (copyFileExt_a.IndexOf(Path.GetExtension(fsInfo.FullName).ToLower()) != -1)
                    {
                        if (isMove)
                        {
                            // File.Move throws when destName already exists, and nothing here
                            // catches it, so the exception ends the whole copy.
                            File.Move(fsInfo.FullName, destName);
                        }
                        else
                        {
                            File.Copy(fsInfo.FullName, destName, true);
                        }
                    }
                }
                else
                {
                    if (isMove)
                    {
                        File.Move(fsInfo.FullName, destName);
                    }
                    else
                    {
                        File.Copy(fsInfo.FullName, destName, true);
                    }
                }
                 
            }
            else
            {
                // Subfolders are recreated and copied with the same isMove and include flags;
                // moved files leave their source folders behind.
                Directory.CreateDirectory(destName);
                CopyDirectory(fsInfo.FullName, destName, isMove,include);
            }
        }
    }

    public static void writeLines(List<string> a, string outpath)
    {
        DeleteFile(outpath);
        // CreateFile leaves one newline in the file, so the output starts with an empty line, then
        // holds one UTF-8 line per entry; a is ["x"] gives an empty line then "x".
        CreateFile(outpath, string.Empty);
        using (StreamWriter writer = new StreamWriter(outpath, true, System.Text.Encoding.UTF8))
        {
            for (int i = 0; i < a.Count; i++)
            {
                writer.WriteLine(a[i]);
            }
        }
    }

    public static void changeDictName(string s1,string s2)
    {
        DirectoryInfo di1 = new DirectoryInfo(s1);
        if (di1.Exists)
        {
            DirectoryInfo di2 = new DirectoryInfo(s2);
            try
            {
                // The rename only happens when s1 exists; any failure, such as an existing target,
                // is silently ignored.
                Directory.Move(di1.FullName, di2.FullName);
            }
            catch (Exception)
            {
            }
        }
    }

    public static void changeFileName(string s1, string s2)
    {
        FileInfo fi1 = new FileInfo(s1);
        if (fi1.Exists)
        {
            FileInfo fi2 = new FileInfo(s2);
            try
            {
                // The move only happens when s1 exists; any failure, such as an existing target,
                // is silently ignored.
                fi1.MoveTo(fi2.FullName);
            }
            catch (Exception)
            {
            }
        }
    }

    public static Process runCmd(string cmd,bool showWin = false)
    {
        System.Diagnostics.ProcessStartInfo s;
        if (ToolUtils.isMacEditor())
        {
			// On the Mac editor, cmd is passed as the arguments of /bin/sh; elsewhere cmd.exe runs
			// it with /k.
			s=new System.Diagnostics.ProcessStartInfo("/bin/sh",cmd);
        }
        else
        {
            s = new System.Diagnostics.ProcessStartInfo("C:\\Windows\\System32\\cmd.exe", "/k " + cmd);
        }

        s.CreateNoWindow = !showWin;//控制CMD窗口是否显示
        // When showWin is true, output is not redirected, so BeginOutputReadLine throws and the
        // catch below ignores that.
        s.UseShellExecute = showWin;
        s.RedirectStandardOutput = !showWin;//重定向标准输出
        s.RedirectStandardError = !showWin;//重定向错误输出

        System.Diagnostics.Process process = System.Diagnostics.Process.Start(s);
        // Empty handlers still let the asynchronous reads drain the redirected pipes, so the child
        // is not blocked by a full buffer.
        process.OutputDataReceived += (sender, e) => { };
        
    
        process.ErrorDataReceived += (sender, e) => { };

        try
        {
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }
        catch (Exception)
        {
        }

        // Waits at most 3000 ms; the returned process may still be running.
        process.WaitForExit(3000);

        return process;
    }

    private static System.Diagnostics.DataReceivedEventHandler mfr;
    private static System.Diagnostics.DataReceivedEventHandler mfs;

    /// <summary>
    ///  调用shell 脚本
    /// </summary>
    /// <param name="strShellPath"></param>
    public static void runShell(string strShellPath)
    {
        // Only runs in the Mac editor. Stdout is read to the end before WaitForExit, because
        // waiting first could block once the child fills the pipe; stderr is drained meanwhile.
        if (ToolUtils.isMacEditor())
        {
            Process p = new Process();

            p.StartInfo.FileName = "/bin/sh";
            p.StartInfo.Arguments = strShellPath;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.UseShellExecute = false;
            p.Start();
            p.BeginErrorReadLine();
            DortaviaDebug.Log(p.StandardOutput.ReadToEnd());
            p.WaitForExit();
            p.Close();
        }
    }

    public static Process runCmdTortoiseSvn(string cmd)
    {
        System.Diagnostics.ProcessStartInfo s;
        if (ToolUtils.isMacEditor())
        {
            s = new System.Diagnostics.ProcessStartInfo("/bin/sh", cmd);
        }
        else
        {
            // Unlike runCmd, this waits with no time limit and always redirects and drains both
            // outputs without handlers.
            s = new System.Diagnostics.ProcessStartInfo("TortoiseProc.exe", cmd);
        }
        s.CreateNoWindow = true;//控制CMD窗口是否显示
        s.UseShellExecute = false;
        s.RedirectStandardOutput = true;//重定向标准输出
        s.RedirectStandardError = true;//重定向错误输出
        System.Diagnostics.Process process = System.Diagnostics.Process.Start(s);

        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        process.WaitForExit();
        return process;
    }

    public static void writeSyncFile(string s, string path)
    {
        // ASCII encoding turns every non-ASCII character into '?'. The write is appended
        // asynchronously, so this returns before the data reaches the file.
        byte[] buf = System.Text.Encoding.ASCII.GetBytes(s.ToString());
        FileStream fs = new FileStream(path, FileMode.Append, FileAccess.Write);
        fs.BeginWrite(buf, 0, buf.Length, new AsyncCallback(writeSyncFileEnd), fs);
    }

    private static void writeSyncFileEnd(IAsyncResult asr)
    {

        // Runs when the write finishes; it ends the write and closes the stream passed in as
        // AsyncState.
        using (Stream s = (Stream)asr.AsyncState)
        {
            s.EndWrite(asr);
            s.Close();
        }
    }

    public static void writeFile(string s, string path)
    {
        FileInfo fi = new FileInfo(path);
        if (!fi.Exists)
        {
            CreateFile(path, string.Empty);
        }

        // FileMode.Open writes from offset 0 without truncating, so shorter text leaves the old
        // tail. For example, "ab" over "hello" gives "abllo".
        FileStream fs = new FileStream(path, FileMode.Open);
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(s);
        fs.Write(bytes, 0, bytes.Length);

        fs.Close();

    }

    public static string readFile( string path)
    {
        FileInfo fi = new FileInfo(path);
        if (!fi.Exists)
        {
            return string.Empty;
        }
        // A missing file gives an empty string; otherwise the whole file is read as UTF-8.
        return File.ReadAllText(path, System.Text.Encoding.UTF8);
    }

     /// <summary>
    /// 打开文件
    /// </summary>
    public static void openfile(string url)
    {
        ProcessStartInfo startInfo = new ProcessStartInfo(url);
                    
        Process.Start(startInfo);
    }

    /// <summary>
    /// 通过crc获得文件的crc值
    /// </summary>
    /// <param name="clientURL"></param>
    /// <returns></returns>
    public static string getFileCRC(string clientURL)
    {

        Crc32 crc32 = new Crc32();
        return crc32.createCRC(clientURL);
    }
}

//DownThread
public class DortaviaUnzip : ThreadBase
{
    public RequestMessageQueue progressCall;
    public RequestMessageQueue completeCall;
    public RequestMessageQueue errorCall;
    public string httpURL;
	public string clientURL;
    
    FileStream fs;

    public DortaviaUnzip()
    {

    }

    
	public void UnZipFile()
	{
        try
        {
            // httpURL is opened as a local file path; failing to open it reports the error and
            // ends the thread before any extraction.
            fs = File.OpenRead(httpURL);
        }
        catch (Exception e)
        {
            trace(e.ToString());
            if (errorCall != null)
                errorCall.push(new RequestMessage(this, e));
            killThread();
            return;
        }
        try
        {
            // Built with a trailing "/" so the prefix check in isInsideFolder matches only whole
            // folder names.
            string baseFull = Path.GetFullPath(clientURL + "/");
            using (ICSharpCode.SharpZipLib.Zip.ZipInputStream zipInStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(fs))
            {

                ICSharpCode.SharpZipLib.Zip.ZipEntry ze;

                while ((ze = zipInStream.GetNextEntry()) != null)
                {

                    // A cleared thread stops extraction at the next entry, with no completion or
                    // error message pushed.
                    if (thread == null)
                    {
                        return;
                    }

                    string filePath = Path.GetDirectoryName(ze.Name);
                    string fileName = Path.GetFileName(ze.Name);

                    string s = clientURL + "/" + filePath;

                    // Entries whose folder or full path resolves outside clientURL are skipped.
                    // For example, with clientURL "/data/c", entry "../x.txt" resolves to
                    // "/data/x.txt", which does not start with "/data/c/".
                    if (!isInsideFolder(baseFull, s) || !isInsideFolder(baseFull, clientURL + "/" + ze.Name))
                    {
                        trace("unzip skip entry: " + ze.Name);
                        continue;
                    }

                    Directory.CreateDirectory(s);

                    // Folder entries have an empty file name, so only their directory is created.
                    if (fileName != string.Empty)
                    {

                        using (FileStream streamWriter = File.Create(clientURL + "/" + ze.Name))
                        {

                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                size = zipInStream.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                            streamWriter.Close();
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            trace(e.ToString());
            if (errorCall != null)
                errorCall.push(new RequestMessage(this, e));
            killThread();
            return;
        }
		// Runs only when every entry was processed without an exception; the message carries just
		// this worker.
		if (completeCall != null)
        {
            completeCall.push(new RequestMessage(this));
        }
		killThread();
		trace("unzip end: " + httpURL + "/client:" + clientURL);
	}

    private static bool isInsideFolder(string baseFull, string target)
    {
        string full = Path.GetFullPath(target);
        // An ordinal prefix test; because baseFull ends with a separator, "/data/c2/x" does not
        // count as inside "/data/c/".
        return full.StartsWith(baseFull, StringComparison.Ordinal);
    }
    
    public override void killThread()
    {
        // Called on success, on error and from outside, so it closes the archive stream and
        // unregisters from UnZipThread before the base stop.
        if (fs != null)
            fs.Close();
        UnZipThread.removeDownThread(this);
        base.killThread();
    }
}

public class SharedObject
{
    public static string gameInfo_c;

    static string _sharedObjectKey = string.Empty;
    /// <summary>
    /// Prefix for every PlayerPrefs key below: key "u1" and k "gold" give "u1_gold".
    /// </summary>
    public static string sharedObjectKey
    {
        get
        {
            return _sharedObjectKey;
        }
        set
        {
            _sharedObjectKey = value;
            DortaviaDebug.Log("sharedObjectKey", value);
        }
    }

    public static void setValue(string k, string v)
    {
        setValue(sharedObjectKey, k, v);
    }


    /// <summary>
    /// An empty key falls back to sharedObjectKey; each write is saved at once with
    /// PlayerPrefs.Save.
    /// </summary>
    public static void setValue(string key, string k, string v)
    {
        if (string.IsNullOrEmpty(key))
        {
            key = sharedObjectKey;
        }
        PlayerPrefs.SetString(key + "_" + k, v);
        PlayerPrefs.Save();
        DortaviaDebug.Log("sharedobject save", key + "_" + k, v);
    }

    public static string getValue(string k)
    {
        return PlayerPrefs.GetString(sharedObjectKey + "_" + k);
    }

    /// <summary>
    /// A missing, empty or unparsable value gives 0; float.Parse uses the current culture's number
    /// format.
    /// </summary>
    public static float getValueReFloat(string k)
    {
        string v = getValue(k);
        if(string.IsNullOrEmpty(v))
        {
            return 0;
        }
        try
        {
            return float.Parse(v);
        }
        catch (Exception)
        {

        }
        return 0;
    }

    public static string getValue(string key, string k)
    {
        if (string.IsNullOrEmpty(key))
        {
            key = sharedObjectKey;
        }
        DortaviaDebug.Log("sharedobject get", key +  "_" + k);
        return PlayerPrefs.GetString(key +  "_" + k);
    }

    public static void clear()
    {
        // Removes every PlayerPrefs entry, not only those under sharedObjectKey.
        PlayerPrefs.DeleteAll();
    }

    public static void remove(string k)
    {
        PlayerPrefs.DeleteKey(sharedObjectKey + "_" + k);
    }

    /// <summary>
    /// Unlike setValue and getValue, an empty key is not replaced here, so remove("", "gold")
    /// deletes "_gold".
    /// </summary>
    public static void remove(string key, string k)
    {
        PlayerPrefs.DeleteKey(key + "_" + k);
    }
    public static string ios_key = "gameInfo";

    /// <summary>
    /// On iPhone the value comes from the keychain under ios_key, and on Android from SDK, trimmed
    /// in both cases. On other platforms the cached gameInfo_c is returned unchanged.
    /// </summary>
    public static string getGameInfo()
    {
        if (ToolUtils.isIphone())
        {
            gameInfo_c = GameLoading.sdk.GetValueByKeyChain(ios_key).Trim();
        }
        else if (ToolUtils.isAndroid())
        {
            gameInfo_c = SDK.getGameInfo().Trim();
        }
        return gameInfo_c;
    }


    /// <summary>
    /// This does not update gameInfo_c; the cache changes only on the next getGameInfo.
    /// </summary>
    public static void setGameInfo(string v)
    {
        if (ToolUtils.isIphone())
        {
            GameLoading.sdk.SaveValueByKeyChain(ios_key, v);
        }
        else if (ToolUtils.isAndroid())
        {
            SDK.saveGameInfo(v);
        }
    }

    public static void clearGameInfo()
    {
        if (ToolUtils.isIphone())
        {
            // Clearing stores an empty string instead of removing the entry.
            GameLoading.sdk.SaveValueByKeyChain(ios_key, string.Empty);
        }
        else if (ToolUtils.isAndroid())
        {
            SDK.saveGameInfo(string.Empty);
        }
    }
}


//DownThread
public class UnzipToCache : ThreadBase
{
    public RequestMessageQueue progressCall;
    public RequestMessageQueue completeCall;
    public RequestMessageQueue errorCall;
	public string clientURL;
    
    MemoryStream fs;
    public string Password;
    public byte[] streamBytes;

    /// <summary>
    /// Maps each file entry's name, cut at the first '.', with '/' turned into '.', to its unpacked
    /// bytes.
    /// </summary>
    Dictionary<string, byte[]> luacache = new Dictionary<string, byte[]>();

    public UnzipToCache()
    {

    }
     public void unzip()
    {
        trace("unzip start 1",streamBytes.Length);
        // This is a static SharpZipLib setting, so it applies to every zip read in the process,
        // not just this one.
        ICSharpCode.SharpZipLib.Zip.ZipStrings.CodePage = 0;
        
        fs = new MemoryStream (streamBytes);
        try
        {
            using (ICSharpCode.SharpZipLib.Zip.ZipInputStream zipInStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(fs))
            {
                // Password is applied before the first entry is read, so encrypted entries are
                // decrypted as they are read.
                zipInStream.Password = Password;
                ICSharpCode.SharpZipLib.Zip.ZipEntry ze;

                while ((ze = zipInStream.GetNextEntry()) != null)
                {

                    // A cleared thread stops at the next entry, with no message pushed.
                    if (thread == null)
                    {
                        return;
                    }

                    string directoryPath = Path.GetDirectoryName(ze.Name);
                    string fileName = Path.GetFileName(ze.Name);

                    if (fileName != string.Empty)
                    {
                        MemoryStream ms = new MemoryStream();

                        int size = 4096;
                        byte[] data = new byte[4096];
                        while (true)
                        {
                            size = zipInStream.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                ms.Write(data, 0, size);
                            }
                            else
                            {
                                string[] nameParts = ze.Name.Split(new char[] { '.' });
                                // For example, "game/ui/main.lua" becomes "game.ui.main" and
                                // "a.b/c.lua" becomes "a". Two entries mapping to one name make
                                // Add throw, which takes the error path below.
                                luacache.Add(nameParts[0].Replace('/', '.'), ms.ToArray());
                                break;
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            trace(e.ToString());
            if (errorCall != null)
                errorCall.push(new RequestMessage(this,e));
            trace("unzip error 2");
            killThread();
            return;
        }
        // The message carries the whole luacache dictionary; it is pushed only after every entry
        // was read without an exception.
        if (completeCall != null)
            completeCall.push(new RequestMessage(this, luacache));
		killThread();
		trace("unzip end: " + clientURL);
    }
    
    public override void killThread()
    {
        // Disposes the in-memory archive and unregisters this worker from UnZipThread before the
        // base stop.
        if (fs != null)
            fs.Dispose();
        UnZipThread.removeDownThread(this);
        base.killThread();
    }
}
