/*
 * Gathers helpers for a factory tool behind one shared instance: big-endian integer and byte
 * conversions, grayscale and false-colour image building, file and folder dialogs, file listing
 * and writing, CSV loading, simple statistics, and a blocking socket read. It also keeps a
 * recording session in the fields wHandle and rHandle. SelectFileRecordingFile opens one of them.
 * WriteLineToFile and WriteDistanceDataToFile then write frames to that file, and ReadHeadFromFile
 * and ReadDistDataFromFile read frames back in the same comma-separated text layout. The write
 * methods do nothing until a writer is open, and ReadDistDataFromFile returns 0 until a reader is
 * open.
 */
namespace Utils
{
    using CyvoVia;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Singleton with a private constructor, so every caller reaches the same handles and flags
    /// through getInstance.
    /// </summary>
    internal class Util
    {
        /// <summary>
        /// Writer for the current recording. SelectFileRecordingFile sets it and the Write methods
        /// use it. When it is null, writes are skipped without any error.
        /// </summary>
        public StreamWriter wHandle;
        /// <summary>
        /// Reader for the file being played back. SelectFileRecordingFile sets it and
        /// ReadHeadFromFile and ReadDistDataFromFile consume it line by line.
        /// </summary>
        public StreamReader rHandle;
        /// <summary>
        /// SelectFileRecordingFile sets this back to false when it opens a reader, or when it opens
        /// a writer over a file that already exists.
        /// </summary>
        public bool HeaderProcessed;
        [DllImport("kernel32.dll", EntryPoint="LoadLibrary")]
        private static extern int LoadLibrary(string lpAppName);
        [DllImport("kernel32.dll", EntryPoint="GetModuleFileNameA")]
        private static extern int GetModuleFileName(int rlib, byte[] lptName, int lenName);
        [DllImport("kernel32.dll", EntryPoint="FreeLibrary")]
        private static extern int FreeLibrary(int libHandle);
        /// <summary>
        /// Shared settings object. Its Language value chooses between the English and the Chinese
        /// message boxes.
        /// </summary>
        private CyvoVia.SharedObjects global = CyvoVia.SharedObjects.getInstance();
        /// <summary>
        /// Created eagerly when the type is first used. getInstance returns this object.
        /// </summary>
        private static Util instance = new Util();
        /// <summary>
        /// Module whose folder GetCurDir reports.
        /// </summary>
        private static string DLL_NAME = "FactoryTools.exe";
        /// <summary>
        /// SelectFileRecordingFile clears this when a file is chosen for reading.
        /// </summary>
        public bool RecordOK = false;

        private Util()
        {
        }

        public static Util getInstance()
        {
            return instance;
        }

        /// <summary>
        /// Writes the first len bytes as upper-case hex, each with a 0x prefix and separated by
        /// spaces. For {0x1A, 0x2B} and len 2 the result is "0x1A 0x2B". The loop stops one byte
        /// short and the last byte is added after it, so no separator trails. A null array gives an
        /// empty string.
        /// </summary>
        public string ToHexString(byte[] bytes, int len)
        {
            string str = string.Empty;
            if (bytes != null)
            {
                int index;
                StringBuilder builder = new StringBuilder();
                builder.Append("0x");
                for (index = 0; index < (len - 1); index++)
                {
                    builder.Append(bytes[index].ToString("X2"));
                    builder.Append(" 0x");
                }
                builder.Append(bytes[index].ToString("X2"));
                str = builder.ToString();
            }
            return str;
        }

        /// <summary>
        /// Loads DLL_NAME to get a module handle and asks Windows for that module's full path in a
        /// 1024-byte buffer. It then cuts the path after its last backslash, so a path ending in
        /// "\FactoryTools.exe" becomes its folder with the trailing backslash kept. Callers such as
        /// SelectFileRecordingFile append a subfolder name directly because of that backslash. If
        /// LoadLibrary fails, the handle is 0, and GetModuleFileName then reports the running
        /// executable's own path.
        /// </summary>
        public string GetCurDir()
        {
            int libHandle = LoadLibrary(DLL_NAME);
            byte[] lptName = new byte[0x400];
            int length = GetModuleFileName(libHandle, lptName, 0x400);
            string modulePath = Encoding.Default.GetString(lptName, 0, length);
            int slashIndex = modulePath.LastIndexOf('\\');
            if (slashIndex > 0)
            {
                modulePath = modulePath.Substring(0, slashIndex + 1);
            }
            // Balances the LoadLibrary above so the reference count on the module returns to what
            // it was.
            FreeLibrary(libHandle);
            return modulePath;
        }

        /// <summary>
        /// Fahrenheit to Celsius. The divisor is the single-precision value nearest 1.8, so 212 °F
        /// gives about 100.0000026 rather than exactly 100.
        /// </summary>
        public double F2C(double f_val)
        {
            return ((f_val - 32.0) / 1.7999999523162842);
        }

        /// <summary>
        /// Celsius to Fahrenheit, using the same single-precision factor as F2C, so the two methods
        /// undo each other.
        /// </summary>
        public double C2F(double c_val)
        {
            return (32.0 + (c_val * 1.7999999523162842));
        }

        /// <summary>
        /// Reads four bytes at pos as a big-endian value: {0x12, 0x34, 0x56, 0x78} gives
        /// 0x12345678. A top byte of 0x80 or more makes the intermediate int negative, but the cast
        /// to uint keeps the bit pattern.
        /// </summary>
        public uint bytes2uint32(byte[] bytes, int pos)
        {
            return ((uint) ((((bytes[pos] << 0x18) | (bytes[pos + 1] << 0x10)) | (bytes[pos + 2] << 8)) | bytes[pos + 3]));
        }

        /// <summary>
        /// Reads two bytes at pos as a big-endian value: {0xAB, 0xCD} gives 0xABCD.
        /// </summary>
        public ushort bytes2uint16(byte[] bytes, int pos)
        {
            return (ushort) ((bytes[pos] << 8) | bytes[pos + 1]);
        }

        /// <summary>
        /// Opens the folder picker at the application folder. It returns the chosen path, or null
        /// if the user did not press OK.
        /// </summary>
        public string selectFolder()
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = this.GetCurDir();
            dialog.Description = "请选择文件路径";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                return dialog.SelectedPath;
            }
            return null;
        }

        /// <summary>
        /// The file name is returned whatever the dialog result, so a cancelled dialog gives an
        /// empty string. Because CheckFileExists is off, a name that does not exist yet can also be
        /// returned.
        /// </summary>
        public string selectFile(string path, string filter)
        {
            string initialDirectory = path;
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.CheckFileExists = false;
            dialog.InitialDirectory = initialDirectory;
            dialog.DefaultExt = "*";
            dialog.Filter = filter;
            dialog.FilterIndex = 1;
            dialog.ShowDialog();
            return dialog.FileName;
        }

        public List<FileInfo> GetAllFilesInDirectory(string strDirectory)
        {
            List<FileInfo> list = new List<FileInfo>();
            DirectoryInfo info = new DirectoryInfo(strDirectory);
            DirectoryInfo[] directories = info.GetDirectories();
            FileInfo[] files = info.GetFiles();
            if (files.Length != 0)
            {
                list.AddRange(files);
            }
            foreach (DirectoryInfo subDirectory in directories)
            {
                DirectoryInfo subInfo = new DirectoryInfo(subDirectory.FullName);
                DirectoryInfo[] subDirectories = subInfo.GetDirectories();
                FileInfo[] subFiles = subInfo.GetFiles();
                if (subFiles.Length != 0)
                {
                    list.AddRange(subFiles);
                }
                this.GetAllFilesInDirectory(subDirectory.FullName);
            }
            return list;
        }

        private void SortAsFileCreationTimeDec(ref FileInfo[] arrFi)
        {
            Array.Sort<FileInfo>(arrFi, delegate (FileInfo x, FileInfo y) {
                return y.CreationTime.CompareTo(x.CreationTime);
            });
        }

        private void SortAsFileCreationTimeInc(ref FileInfo[] arrFi)
        {
            Array.Sort<FileInfo>(arrFi, delegate (FileInfo x, FileInfo y) {
                return x.CreationTime.CompareTo(y.CreationTime);
            });
        }

        private void SortAsFileNameDec(ref FileInfo[] arrFi)
        {
            Array.Sort<FileInfo>(arrFi, delegate (FileInfo x, FileInfo y) {
                return y.Name.CompareTo(x.Name);
            });
        }

        private void SortAsFileNameInc(ref FileInfo[] arrFi)
        {
            Array.Sort<FileInfo>(arrFi, delegate (FileInfo x, FileInfo y) {
                return x.Name.CompareTo(y.Name);
            });
        }

        /// <summary>
        /// Lists the files in strDirectory that match the search pattern ext, such as "*.csv",
        /// without looking in subfolders. It then sorts them by creation time or by name, ascending
        /// when inc is true. GetFiles runs before sortBy is checked, so a missing directory throws
        /// even when sortBy is invalid.
        /// </summary>
        public List<FileInfo> GetAllFilesInDirectory(string strDirectory, string ext, string sortBy, bool inc)
        {
            DirectoryInfo info = new DirectoryInfo(strDirectory);
            FileInfo[] infoArray = info.GetFiles(ext);
            string key = sortBy;
            // A sort key that is null, or anything other than the two exact strings below, returns
            // null instead of an unsorted list.
            if (key == null)
            {
                return null;
            }
            if (!(key == "Sort By FileName"))
            {
                if (key == "Sort By DateTime")
                {
                    if (inc)
                    {
                        this.SortAsFileCreationTimeInc(ref infoArray);
                    }
                    else
                    {
                        this.SortAsFileCreationTimeDec(ref infoArray);
                    }
                }
                else
                {
                    return null;
                }
            }
            else if (inc)
            {
                this.SortAsFileNameInc(ref infoArray);
            }
            else
            {
                this.SortAsFileNameDec(ref infoArray);
            }
            List<FileInfo> list = new List<FileInfo>();
            for (int i = 0; i < infoArray.Length; i++)
            {
                list.Add(infoArray[i]);
            }
            return list;
        }

        /// <summary>
        /// Turns the string into bytes with the default encoding and then Base64. The same text can
        /// therefore give different output under different system encodings.
        /// </summary>
        public string getBase64(string str)
        {
            byte[] bytes = Encoding.Default.GetBytes(str);
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Reads a GB2312-encoded CSV file into a DataTable. The first line gives the column names,
        /// and double quotes are removed from every field. Fields are split on every comma, so a
        /// quoted field that contains a comma is split in two.
        /// </summary>
        public DataTable OpenCSV(string filePath)
        {
            DataTable table = new DataTable();
            FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            StreamReader reader = new StreamReader(stream, Encoding.GetEncoding("gb2312"));
            string str = "";
            string[] strArray = null;
            string[] headerArray = null;
            int length = 0;
            for (bool flag = true; (str = reader.ReadLine()) != null; flag = false)
            {
                if (flag)
                {
                    // The header line fixes the column count, and every data row must match it. A
                    // repeated header name makes Columns.Add throw.
                    headerArray = str.Split(new char[] { ',' });
                    length = headerArray.Length;
                    for (int i = 0; i < length; i++)
                    {
                        headerArray[i] = headerArray[i].Replace("\"", "");
                        DataColumn column = new DataColumn(headerArray[i]);
                        table.Columns.Add(column);
                    }
                    continue;
                }
                strArray = str.Split(new char[] { ',' });
                // The first line whose field count differs from the header stops the read, and
                // every later line is ignored.
                if (strArray.Length != length)
                {
                    break;
                }
                DataRow row = table.NewRow();
                for (int j = 0; j < length; j++)
                {
                    row[j] = strArray[j].Replace("\"", "");
                }
                table.Rows.Add(row);
            }
            reader.Close();
            stream.Close();
            // Sorts the default view by the third column when any data row was read. This throws
            // if the header has fewer than three columns, after the file has been closed.
            if ((strArray != null) && (strArray.Length > 0))
            {
                table.DefaultView.Sort = headerArray[2] + " DESC";
            }
            return table;
        }

        /// <summary>
        /// Straight-line interpolation through (x0, y0) and (x1, y1). For x = 0.5 between (0, 0)
        /// and (1, 255) it returns 127.5. Equal x values return y0 instead of dividing by zero.
        /// </summary>
        private double interpolate(double x, double x0, double y0, double x1, double y1)
        {
            if (x1 == x0)
            {
                return y0;
            }
            return ((((x - x0) * (y1 - y0)) / (x1 - x0)) + y0);
        }

        /// <summary>
        /// Maps indx out of numSteps to a colour running from dark blue through cyan, yellow and
        /// red, packed as 0xRRGGBB. Each channel ramps up over 0.25, holds at 255 for 0.25, then
        /// ramps down. With scale 1 the blue ramp spans -0.375 to 0.375, green spans -0.125 to
        /// 0.75, and red spans 0.125 to 1.125.
        /// </summary>
        private int createColorMapPixel(int numSteps, int indx)
        {
            byte red;
            byte green;
            byte blue;
            double scale = 1.0;
            double blueStart = (-0.125 * scale) - 0.25;
            double blueRiseEnd = blueStart + (0.25 * scale);
            double blueFallStart = blueRiseEnd + (0.25 * scale);
            double blueEnd = blueFallStart + (0.25 * scale);
            double greenStart = blueRiseEnd;
            double greenRiseEnd = greenStart + (0.25 * scale);
            double greenFallStart = greenRiseEnd + (0.25 * scale);
            double greenEnd = (greenFallStart + (0.25 * scale)) + 0.125;
            double redStart = blueFallStart;
            double redRiseEnd = redStart + (0.25 * scale);
            double redFallStart = redRiseEnd + (0.25 * scale);
            double redEnd = (redFallStart + (0.25 * scale)) + 0.25;
            // Shifts the fraction indx/numSteps by -0.25, so indexes cover -0.25 up to just under
            // 0.75. For numSteps 256, indx 0 gives 0x00007F, indx 128 gives 0x7FFF7F, and indx 255
            // gives red 193, green 2 and blue 0.
            double position = (indx / ((double) numSteps)) - (0.25 * scale);
            if ((position >= redStart) && (position < redRiseEnd))
            {
                // The casts to byte cut off the fraction, so a value of 127.5 becomes 127.
                red = (byte) this.interpolate(position, redStart, 0.0, redRiseEnd, 255.0);
            }
            else if ((position >= redRiseEnd) && (position < redFallStart))
            {
                red = 0xff;
            }
            else if ((position >= redFallStart) && (position < redEnd))
            {
                red = (byte) this.interpolate(position, redFallStart, 255.0, redEnd, 0.0);
            }
            else
            {
                red = 0;
            }
            if ((position >= greenStart) && (position < greenRiseEnd))
            {
                green = (byte) this.interpolate(position, greenStart, 0.0, greenRiseEnd, 255.0);
            }
            else if ((position >= greenRiseEnd) && (position < greenFallStart))
            {
                green = 0xff;
            }
            else if ((position >= greenFallStart) && (position < greenEnd))
            {
                green = (byte) this.interpolate(position, greenFallStart, 255.0, greenEnd, 0.0);
            }
            else
            {
                green = 0;
            }
            if ((position >= blueStart) && (position < blueRiseEnd))
            {
                blue = (byte) this.interpolate(position, blueStart, 0.0, blueRiseEnd, 255.0);
            }
            else if ((position >= blueRiseEnd) && (position < blueFallStart))
            {
                blue = 0xff;
            }
            else if ((position >= blueFallStart) && (position < blueEnd))
            {
                blue = (byte) this.interpolate(position, blueFallStart, 255.0, blueEnd, 0.0);
            }
            else
            {
                blue = 0;
            }
            // Each channel is between 0 and 255, so the three shifted values never overlap and
            // adding them is the same as OR-ing them.
            return ((((red << 0x10) + (green << 8)) + blue));
        }

        /// <summary>
        /// Fills the first tableSize entries of ColorTable from createColorMapPixel, so the array
        /// must hold at least tableSize colours. When sel is 0 the order is reversed: entry 0 gets
        /// the red end and the last entry gets dark blue. Any other sel keeps blue first.
        /// </summary>
        public void CreatColorTable(Color[] ColorTable, int tableSize, byte sel)
        {
            int i;
            byte red = 0;
            byte green = 0;
            byte blue = 0;
            int offset = 0;
            for (i = 0; i < tableSize; i++)
            {
                int pixel = this.createColorMapPixel(tableSize, i + offset);
                red = (byte) ((pixel >> 0x10) & 0xff);
                green = (byte) ((pixel >> 8) & 0xff);
                blue = (byte) (pixel & 0xff);
                if (sel == 0)
                {
                    ColorTable[(tableSize - i) - 1] = Color.FromArgb(red, green, blue);
                }
                else
                {
                    ColorTable[i] = Color.FromArgb(red, green, blue);
                }
            }
        }

        /// <summary>
        /// Builds an 8-bit indexed bitmap from row-major bytes, where rawValues must hold
        /// width*height values, and gives it a 256-level gray palette.
        /// </summary>
        public Bitmap ToGrayBitmap(byte[] rawValues, int width, int height)
        {
            Bitmap image = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            BitmapData bitmapdata = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
            int stride = bitmapdata.Stride;
            // GDI+ pads each locked row to a multiple of 4 bytes. A width of 5 gives a stride of
            // 8, so 3 pad bytes are skipped after each row so that rows line up with the bitmap
            // memory.
            int padding = stride - width;
            IntPtr scan = bitmapdata.Scan0;
            int byteCount = stride * height;
            int destIndex = 0;
            int srcIndex = 0;
            byte[] destination = new byte[byteCount];
            System.Drawing.Imaging.ColorPalette palette;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    destination[destIndex++] = (byte) (rawValues[srcIndex++] & 0xff);
                }
                destIndex += padding;
            }
            // The whole padded buffer is copied at once, and the bitmap must be unlocked before
            // its palette is changed.
            Marshal.Copy(destination, 0, scan, byteCount);
            image.UnlockBits(bitmapdata);
            // A Bitmap's Palette getter returns a copy. A 256-entry palette is taken from a
            // scratch 8-bit bitmap, edited, and then assigned back below. Editing
            // image.Palette.Entries directly would have no effect.
            using (Bitmap paletteBitmap = new Bitmap(1, 1, PixelFormat.Format8bppIndexed))
            {
                palette = paletteBitmap.Palette;
            }
            for (int k = 0; k < 0x100; k++)
            {
                palette.Entries[k] = Color.FromArgb(k, k, k);
            }
            image.Palette = palette;
            return image;
        }

        /// <summary>
        /// Expands a row-major grid into [x, y, component]. Component 0 is the column, 1 is the row
        /// and 2 is the sample. With width 4, data[1*4+2] lands at [2, 1, 2] next to x = 2 and y =
        /// 1.
        /// </summary>
        public float[,,] toXYZ(ushort[] data, int width, int height)
        {
            float[,,] numArray = new float[width, height, 3];
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    numArray[j, i, 0] = j;
                    numArray[j, i, 1] = i;
                    numArray[j, i, 2] = data[(i * width) + j];
                }
            }
            return numArray;
        }

        /// <summary>
        /// Same layout as the ushort overload, for int samples.
        /// </summary>
        public float[,,] toXYZ(int[] data, int width, int height)
        {
            float[,,] numArray = new float[width, height, 3];
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    numArray[j, i, 0] = j;
                    numArray[j, i, 1] = i;
                    numArray[j, i, 2] = data[(i * width) + j];
                }
            }
            return numArray;
        }

        /// <summary>
        /// Enlarges the image by repeating each pixel scale times across and each row scale times
        /// down. Raw {a, b} with width 2, height 1 and scale 2 becomes rows "a a b b" and "a a b
        /// b". A scale of 1 returns a copy.
        /// </summary>
        public int[] imgZoom(int[] raw, int raw_width, int raw_height, int scale)
        {
            int[] numArray = new int[((raw_width * raw_height) * scale) * scale];
            for (int i = 0; i < raw_height; i++)
            {
                for (int j = 0; j < raw_width; j++)
                {
                    for (int k = 0; k < scale; k++)
                    {
                        // Output rows are raw_width*scale long, so source row i starts its block
                        // of scale rows at i*scale*scale*raw_width. Only the first row of the
                        // block is filled here.
                        numArray[(((i * scale) * scale) * raw_width) + (j * scale) + k] = raw[(i * raw_width) + j];
                    }
                }
                for (int m = 0; m < (scale - 1); m++)
                {
                    // Copies that first widened row into the remaining scale-1 rows of its block.
                    // Each copy is offset by one more output row width.
                    Array.Copy(numArray, ((i * scale) * scale) * raw_width, numArray, (((i * scale) * scale) * raw_width) + (((m + 1) * scale) * raw_width), raw_width * scale);
                }
            }
            return numArray;
        }

        /// <summary>
        /// Same repetition as the int overload, for byte pixels.
        /// </summary>
        public byte[] imgZoom(byte[] raw, int raw_width, int raw_height, int scale)
        {
            byte[] sourceArray = new byte[((raw_width * raw_height) * scale) * scale];
            for (int i = 0; i < raw_height; i++)
            {
                for (int j = 0; j < raw_width; j++)
                {
                    for (int k = 0; k < scale; k++)
                    {
                        sourceArray[(((i * scale) * scale) * raw_width) + (j * scale) + k] = raw[(i * raw_width) + j];
                    }
                }
                for (int m = 0; m < (scale - 1); m++)
                {
                    Array.Copy(sourceArray, ((i * scale) * scale) * raw_width, sourceArray, (((i * scale) * scale) * raw_width) + (((m + 1) * scale) * raw_width), raw_width * scale);
                }
            }
            return sourceArray;
        }

        /// <summary>
        /// ASCII decoding replaces any byte above 0x7F with '?'.
        /// </summary>
        public string ascii2String(byte[] asciiCode)
        {
            return new ASCIIEncoding().GetString(asciiCode);
        }

        public static string ascii2String(byte[] asciiCode, int pos, int len)
        {
            return new ASCIIEncoding().GetString(asciiCode, pos, len);
        }

        /// <summary>
        /// Big-endian four-byte read that gives the same result as bytes2uint32. Incrementing pos
        /// changes only the local copy, so the caller's index stays as it was.
        /// </summary>
        public uint bytes2U32(byte[] d, int pos)
        {
            int num = 0;
            num += d[pos++] << 0x18;
            num += d[pos++] << 0x10;
            num += d[pos++] << 8;
            return (uint) (num + d[pos++]);
        }

        /// <summary>
        /// Big-endian two-byte read at pos and pos+1.
        /// </summary>
        public ushort bytes2U16(byte[] d, int pos)
        {
            ushort num = 0;
            num += (ushort) (d[pos++] << 8);
            return (ushort) (num + d[pos++]);
        }

        /// <summary>
        /// Big-endian eight-byte read. Each byte is widened to ulong before shifting, so shifts of
        /// 32 or more are not lost as they would be on an int.
        /// </summary>
        public ulong bytes2U64(byte[] d, int pos)
        {
            ulong num = 0L;
            num += ((ulong) d[pos++]) << 0x38;
            num += ((ulong) d[pos++]) << 0x30;
            num += ((ulong) d[pos++]) << 40;
            num += ((ulong) d[pos++]) << 0x20;
            num += ((ulong) d[pos++]) << 0x18;
            num += ((ulong) d[pos++]) << 0x10;
            num += ((ulong) d[pos++]) << 8;
            return (num + d[pos++]);
        }

        /// <summary>
        /// Writes d big-endian into buffer[pos..pos+3], the reverse of bytes2U32. For example,
        /// 0x0A0B0C0D becomes 0A 0B 0C 0D.
        /// </summary>
        public void U32_2Bytes(uint d, byte[] buffer, int pos)
        {
            buffer[pos++] = (byte) (d >> 0x18);
            buffer[pos++] = (byte) (d >> 0x10);
            buffer[pos++] = (byte) (d >> 8);
            buffer[pos++] = (byte) d;
        }

        /// <summary>
        /// Writes d big-endian into buffer[pos] and buffer[pos+1].
        /// </summary>
        public void U16_2Bytes(ushort d, byte[] buffer, int pos)
        {
            buffer[pos++] = (byte) (d >> 8);
            buffer[pos++] = (byte) d;
        }

        /// <summary>
        /// Writes d big-endian into the eight bytes starting at pos, the reverse of bytes2U64.
        /// </summary>
        public void U64_2Bytes(ulong d, byte[] buffer, int pos)
        {
            buffer[pos++] = (byte) (d >> 0x38);
            buffer[pos++] = (byte) (d >> 0x30);
            buffer[pos++] = (byte) (d >> 40);
            buffer[pos++] = (byte) (d >> 0x20);
            buffer[pos++] = (byte) (d >> 0x18);
            buffer[pos++] = (byte) (d >> 0x10);
            buffer[pos++] = (byte) (d >> 8);
            buffer[pos++] = (byte) d;
        }

        /// <summary>
        /// Largest element. A null or empty array returns 0, which looks the same as a real maximum
        /// of 0.
        /// </summary>
        public int GetMax(int[] num)
        {
            if ((num == null) || (num.Length == 0))
            {
                return 0;
            }
            int max = num[0];
            for (int i = 0; i < num.Length; i++)
            {
                if (max < num[i])
                {
                    max = num[i];
                }
            }
            return max;
        }

        /// <summary>
        /// Smallest element. A null or empty array returns 0, which looks the same as a real
        /// minimum of 0.
        /// </summary>
        public int GetMin(int[] num)
        {
            if ((num == null) || (num.Length == 0))
            {
                return 0;
            }
            int min = num[0];
            for (int i = 0; i < num.Length; i++)
            {
                if (min > num[i])
                {
                    min = num[i];
                }
            }
            return min;
        }

        /// <summary>
        /// Mean summed in a double, so large sums cannot overflow. An empty array gives 0/0, which
        /// is NaN.
        /// </summary>
        public double GetAverage(int[] num)
        {
            double sum = 0.0;
            int index = 0;
            while (index < num.Length)
            {
                sum += num[index];
                index++;
            }
            return (sum / ((double) num.Length));
        }

        /// <summary>
        /// Sample standard deviation, dividing by n-1. For {2, 4, 6} the mean is 4, the squared
        /// deviations sum to 8, 8/2 = 4, and the result is 2. A single element gives 0/0, which is
        /// NaN.
        /// </summary>
        public double GetStandardDeviation(int[] num)
        {
            double sum = 0.0;
            double average = this.GetAverage(num);
            for (int i = 0; i < num.Length; i++)
            {
                sum += (num[i] - average) * (num[i] - average);
            }
            sum = Math.Sqrt(sum / ((double) (num.Length - 1)));
            return sum;
        }

        /// <summary>
        /// Blocks until exactly byteNumber bytes have arrived, then returns them.
        /// </summary>
        public byte[] socket_receiveLoop(System.Net.Sockets.Socket handle, uint byteNumber)
        {
            try
            {
                byte[] buffer = new byte[byteNumber];
                System.Net.Sockets.SocketError errorCode = System.Net.Sockets.SocketError.Success;
                int num = handle.Receive(buffer, 0, buffer.Length, System.Net.Sockets.SocketFlags.None);
                // A stream socket may return fewer bytes than asked for. The loop keeps asking for
                // the remainder at offset num until the buffer is full.
                while (num != buffer.Length)
                {
                    int received = handle.Receive(buffer, num, buffer.Length - num, System.Net.Sockets.SocketFlags.None, out errorCode);
                    num += received;
                    // A Shutdown result, or no bytes because the peer closed the connection, ends
                    // the loop by throwing. The throw goes to the catch below and is replaced there.
                    if (errorCode == System.Net.Sockets.SocketError.Shutdown || received == 0)
                    {
                        throw new System.Net.Sockets.SocketException(0x2742);
                    }
                }
                return buffer;
            }
            catch (System.Net.Sockets.SocketException)
            {
                throw new System.Net.Sockets.SocketException();
            }
        }

        /// <summary>
        /// Joins path and fileName with a backslash, so path should not end in one. The data slice
        /// is then written, appended when append is true, or replacing earlier contents otherwise.
        /// IO errors are thrown, and any call that returns gives true.
        /// </summary>
        public bool writeBytes2File(string path, string fileName, byte[] data, int offset, int len, bool append)
        {
            string fullPath = path + @"\" + fileName;
            FileStream stream = null;
            FileInfo info = new FileInfo(fullPath);
            if (!info.Exists)
            {
                FileStream createdStream = info.Create();
                createdStream.Close();
            }
            if (append)
            {
                stream = new FileStream(fullPath, FileMode.Append);
            }
            else
            {
                stream = new FileStream(fullPath, FileMode.Create);
            }
            stream.Write(data, offset, len);
            stream.Close();
            return true;
        }

        /// <summary>
        /// Behaves exactly like writeBytes2File, writing the same byte slice.
        /// </summary>
        public bool writeInt2File(string path, string fileName, byte[] data, int offset, int len, bool append)
        {
            string fullPath = path + @"\" + fileName;
            FileStream stream = null;
            FileInfo info = new FileInfo(fullPath);
            if (!info.Exists)
            {
                FileStream createdStream = info.Create();
                createdStream.Close();
            }
            if (append)
            {
                stream = new FileStream(fullPath, FileMode.Append);
            }
            else
            {
                stream = new FileStream(fullPath, FileMode.Create);
            }
            stream.Write(data, offset, len);
            stream.Close();
            return true;
        }

        /// <summary>
        /// Writes the text through a StreamWriter and closes it, which flushes the writer and
        /// closes the underlying stream. The later stream.Close has no further effect.
        /// </summary>
        public bool writeString2File(string path, string fileName, string data_str, bool append)
        {
            string fullPath = path + @"\" + fileName;
            FileStream stream = null;
            FileInfo info = new FileInfo(fullPath);
            if (!info.Exists)
            {
                FileStream createdStream = info.Create();
                createdStream.Close();
            }
            if (append)
            {
                stream = new FileStream(fullPath, FileMode.Append);
            }
            else
            {
                stream = new FileStream(fullPath, FileMode.Create);
            }
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(data_str);
            writer.Close();
            stream.Close();
            return true;
        }

        /// <summary>
        /// Lets the user pick a file in the Recordings folder under the application folder,
        /// creating that folder first. Recording (record true) opens wHandle on the file; playback
        /// opens rHandle. The method returns the bare file name on success, an empty string if the
        /// dialog gave no name, and null if the user declines to overwrite, the file is missing, or
        /// it cannot be opened.
        /// </summary>
        public string SelectFileRecordingFile(bool record)
        {
            MainForm.CUR_DIR = instance.GetCurDir();
            string path = MainForm.CUR_DIR + @"Recordings\";
            string selectedName = "";
            Directory.CreateDirectory(path);
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.CheckFileExists = false;
            dialog.InitialDirectory = path;
            dialog.DefaultExt = "csv";
            dialog.Filter = "CSV files (*.CSV)|*.CSV|All files (*.*)|*.*";
            // The filter index counts from 1, so 2 selects "All files".
            dialog.FilterIndex = 2;
            // Any earlier recording or playback file is closed before the dialog opens. This
            // flushes pending writes and releases the file in case the same one is chosen again.
            if (this.wHandle != null)
            {
                this.wHandle.Close();
                this.wHandle = null;
            }
            if (this.rHandle != null)
            {
                this.rHandle.Close();
                this.rHandle = null;
            }
            dialog.ShowDialog();
            if (record)
            {
                if (!(dialog.FileName != ""))
                {
                    return selectedName;
                }
                selectedName = dialog.SafeFileName;
                // Opening a StreamWriter on an existing path truncates it, so the user is asked
                // first. Any answer other than Yes returns null and leaves the file untouched.
                if (File.Exists(dialog.FileName))
                {
                    // EN_US shows the English prompts, and any other language setting shows the
                    // Chinese ones.
                    if (this.global.Language == CyvoVia.SharedObjects.language_enum_t.EN_US)
                    {
                        if (MessageBox.Show("Do you want to overwrite it?", "File Exists", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                        {
                            selectedName = null;
                            return selectedName;
                        }
                    }
                    else if (MessageBox.Show("你想覆盖它吗?", "文件已经存在", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                    {
                        selectedName = null;
                        return selectedName;
                    }
                    try
                    {
                        this.wHandle = new StreamWriter(dialog.FileName);
                        this.HeaderProcessed = false;
                        return selectedName;
                    }
                    catch
                    {
                        if (this.global.Language == CyvoVia.SharedObjects.language_enum_t.EN_US)
                        {
                            MessageBox.Show("The file is in use by another application!", "File", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            selectedName = null;
                        }
                        else
                        {
                            MessageBox.Show("该文件正在被另一个应用程序使用!", "文件", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            selectedName = null;
                        }
                        return selectedName;
                    }
                }
                // A name that does not exist yet is created by the StreamWriter without a prompt.
                this.wHandle = new StreamWriter(dialog.FileName);
                return selectedName;
            }
            // The playback branch runs only when record is false.
            this.RecordOK = false;
            if (dialog.FileName != "")
            {
                selectedName = dialog.SafeFileName;
                if (this.global.Language == CyvoVia.SharedObjects.language_enum_t.EN_US)
                {
                    if (!File.Exists(dialog.FileName))
                    {
                        MessageBox.Show("The file does not exist!", "File", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        selectedName = null;
                    }
                    else
                    {
                        try
                        {
                            this.rHandle = new StreamReader(dialog.FileName);
                            this.HeaderProcessed = false;
                            return selectedName;
                        }
                        catch
                        {
                            if (this.global.Language == CyvoVia.SharedObjects.language_enum_t.EN_US)
                            {
                                MessageBox.Show("The file is in use by another application!", "File", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            else
                            {
                                MessageBox.Show("该文件正在被另一个应用程序使用!", "文件", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            selectedName = null;
                            return selectedName;
                        }
                    }
                }
                else
                {
                    if (!File.Exists(dialog.FileName))
                    {
                        MessageBox.Show("该文件不存在！", "文件", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        selectedName = null;
                        return selectedName;
                    }
                    try
                    {
                        this.rHandle = new StreamReader(dialog.FileName);
                        this.HeaderProcessed = false;
                        return selectedName;
                    }
                    catch
                    {
                        if (this.global.Language == CyvoVia.SharedObjects.language_enum_t.EN_US)
                        {
                            MessageBox.Show("The file is in use by another application!", "File", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        else
                        {
                            MessageBox.Show("该文件正在被另一个应用程序使用!", "文件", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        selectedName = null;
                        return selectedName;
                    }
                }
            }
            return selectedName;
        }

        /// <summary>
        /// Writes one line when a recording is open and does nothing otherwise. In both cases it
        /// returns 1.
        /// </summary>
        public int WriteLineToFile(string wdata)
        {
            int num = 1;
            if (this.wHandle != null)
            {
                this.wHandle.WriteLine(wdata);
            }
            return num;
        }

        /// <summary>
        /// Writes one frame as height lines of width comma-separated values, followed by an empty
        /// line that ends the frame. For width 3, height 2 and {1, 2, 3, 4, 5, 6} it writes
        /// "1,2,3\n4,5,6\n\n". ReadDistDataFromFile reads this layout back. Output is buffered
        /// until the writer is flushed or closed.
        /// </summary>
        public int WriteDistanceDataToFile(ushort[] wdata, int width, int height)
        {
            int num = 1;
            string str = "";
            StringBuilder builder = new StringBuilder();
            builder.Append(str);
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    builder.Append((int) wdata[(i * width) + j]);
                    if (j != (width - 1))
                    {
                        builder.Append(",");
                    }
                }
                builder.Append("\n");
            }
            builder.Append("\n");
            str = builder.ToString();
            if (this.wHandle != null)
            {
                this.wHandle.Write(str);
            }
            return num;
        }

        /// <summary>
        /// Same frame layout as the ushort overload, for int samples.
        /// </summary>
        public int WriteDistanceDataToFile(int[] wdata, int width, int height)
        {
            int num = 1;
            string str = "";
            StringBuilder builder = new StringBuilder();
            builder.Append(str);
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    builder.Append(wdata[(i * width) + j]);
                    if (j != (width - 1))
                    {
                        builder.Append(",");
                    }
                }
                builder.Append("\n");
            }
            builder.Append("\n");
            str = builder.ToString();
            if (this.wHandle != null)
            {
                this.wHandle.Write(str);
            }
            return num;
        }

        /// <summary>
        /// Returns the count-th field, counting from 1, after splitting on every character in del.
        /// GetField("a,b,c", ",", 2) gives "b". A null source, a count of zero or less, or a count
        /// past the last field gives "".
        /// </summary>
        public string GetField(string source, string del, int count)
        {
            if ((source == null) || (count <= 0))
            {
                return "";
            }
            string[] strArray = source.Split(del.ToCharArray());
            if (strArray.Length >= count)
            {
                return strArray[count - 1];
            }
            return "";
        }

        /// <summary>
        /// Reads one frame written by WriteDistanceDataToFile: height lines of at least width
        /// integers each, then the empty line after them. It returns 1 with ReadData filled. It
        /// returns 0 with ReadData null if no reader is open, a line is missing or too short, or
        /// the file ends straight after a data row. A frame therefore has to be followed by its
        /// empty line.
        /// </summary>
        public int ReadDistDataFromFile(out int[] ReadData, int width, int height)
        {
            int num = 1;
            string str = "";
            string separator = ",";
            string[] strArray = new string[width * height];
            ReadData = new int[width * height];
            for (int i = 0; i < height; i++)
            {
                str = (this.rHandle == null) ? null : this.rHandle.ReadLine();
                if ((this.rHandle == null) || (str == null))
                {
                    ReadData = null;
                    return 0;
                }
                strArray = str.Split(separator.ToCharArray());
                if ((strArray.Length < width) || this.rHandle.EndOfStream)
                {
                    ReadData = null;
                    return 0;
                }
                for (int j = 0; j < width; j++)
                {
                    // Fields after the first width are ignored. A field that is not an integer
                    // makes Convert.ToInt32 throw.
                    ReadData[(i * width) + j] = Convert.ToInt32(strArray[j]);
                }
            }
            // Consumes the empty line that ends the frame, so the next call starts at the next
            // frame's first row.
            str = this.rHandle.ReadLine();
            str = "";
            return num;
        }

        /// <summary>
        /// Reads the file-type line and the comma-separated header line from the open reader, which
        /// must not be null. At end of file FileType is null, while Head becomes a single empty
        /// string because the null line is joined onto "".
        /// </summary>
        public int ReadHeadFromFile(out string FileType, out string[] Head)
        {
            int num = 1;
            string str = "";
            string separator = ",";
            FileType = this.rHandle.ReadLine();
            str = str + this.rHandle.ReadLine();
            Head = str.Split(separator.ToCharArray());
            return num;
        }

        /// <summary>
        /// Numbered from 1, so the default value 0 matches no member.
        /// </summary>
        public enum RecordingDataType
        {
            HEAD_INFO = 1,
            DEPTH_DATA = 2,
            SIMPLE_DEPTH_DATA = 3,
            FULL_ROI_DATA = 4,
            SIMPLE_ROI_DATA = 5,
            PIXEL_DATA = 6
        }
    }
}
