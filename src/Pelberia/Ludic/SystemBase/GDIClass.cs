/*
 * Declares P/Invoke bindings to gdi32 device-context and bitmap functions as static methods, with
 * no logic of its own. They fit together as in standard GDI: create a device context, make a
 * compatible memory DC and bitmap, select the bitmap into the memory DC, copy pixels with BitBlt,
 * then delete the DCs. Every handle comes back as a raw IntPtr that the caller must release.
 */
using System;
using System.Runtime.InteropServices;


namespace Pelberia.Ludic.SystemBase
{
    public class GDIClass
    {
        /// <summary>
        /// Returns nonzero on success; it is meant for DCs obtained from CreateDC or
        /// CreateCompatibleDC.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern int DeleteDC(IntPtr hdc);
        /// <summary>
        /// dwRop selects the raster operation, for example SRCCOPY copies the source rectangle
        /// straight to the destination; returns nonzero on success.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern int BitBlt(IntPtr hdcDest,  //  目标设备的句柄   
        int nXDest,                                                             //  目标对象的左上角的X坐标   
        int nYDest,                                                      //  目标对象的左上角的Y坐标   
        int nWidth,                                                         //  目标对象的矩形宽度   
        int nHeight,                                                         //  目标对象的矩形长度   
        IntPtr hdcSrc,   //  源设备的句柄   
        int nXSrc,                                                          //  源对象的左上角的X坐标   
        int nYSrc,                                                          //  源对象的左上角的Y坐标   
        System.UInt32 dwRop                     //  光栅的操作值 
        );
        /// <summary>
        /// Returns the object that was selected before, which should be selected back before the DC
        /// is deleted.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc,        //  设备场景的句柄 
        IntPtr hgdiobj    //  GDI对象的句柄（这里是Bitmap的句柄）
        );
        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(
        IntPtr hdc,  //  设备场景的句柄 
        int nIndex     //  返回项目的索引值 
        );
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(  //使用指定的设备场景创建一个兼容的设备场景
        IntPtr hdc     //  句柄指向现有的设备场景 
        );
        /// <summary>
        /// Passing "DISPLAY" as the driver name gives a DC for the whole screen.
        /// </summary>
        [DllImport("Gdi32", CharSet = CharSet.Auto)]
        public static extern IntPtr CreateDC(
        string lpszDriver,  //  驱动名称 
        string lpszDeviceName,  //  设备名称 
        string lpszOutput,  //  无用，可以设定位"NULL" 
        IntPtr devMode   //  可选的打印设备 
        );
        /// <summary>
        /// The bitmap takes the colour format of hdc, so passing a fresh memory DC here yields a
        /// monochrome bitmap.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(
        IntPtr hdc,    // handle to DC 
        int nWidth,  // width of bitmap, in pixels 
        int nHeight // height of bitmap, in pixels 
        );
    }
}
