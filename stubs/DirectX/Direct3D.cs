// Stand-in for Managed DirectX 1.1 Direct3D (Microsoft.DirectX.Direct3D), not the real library:
// this machine has no Direct3D. The device keeps a back-buffer bitmap that Clear fills and Present
// copies onto the render window; sprites and fonts draw onto it with System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Microsoft.DirectX
{
    /// <summary>
    /// Empty here, without any of the library's members.
    /// </summary>
    public struct Matrix { }
    public struct Vector2 { }
}

namespace Microsoft.DirectX.Direct3D
{
    public enum DeviceType { Hardware = 1, Reference = 2, Software = 3 }
    [Flags] public enum CreateFlags { SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40 }
    public enum SwapEffect { Discard = 1, Flip = 2, Copy = 3 }
    [Flags] public enum ClearFlags { Target = 1, ZBuffer = 2, Stencil = 4 }
    [Flags] public enum SpriteFlags { None = 0, AlphaBlend = 0x10 }
    public enum Pool { Default = 0, Managed = 1, SystemMemory = 2 }
    [Flags] public enum Usage { None = 0 }
    public enum ResultCode { Success = 0, DeviceLost = -2005530520, DeviceNotReset = -2005530519 }

    public class PresentParameters
    {
        public bool Windowed;
        public SwapEffect SwapEffect;
        public int BackBufferWidth;
        public int BackBufferHeight;
    }

    public class Device : IDisposable
    {
        private readonly Control window;
        private Bitmap back;
        internal Graphics Canvas;

        /// <summary>
        /// Adapter, device type and behavior flags are ignored.
        /// </summary>
        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, params PresentParameters[] presentationParameters)
        {
            window = renderWindow;
            Reset(presentationParameters);
        }

        public void Reset(params PresentParameters[] presentationParameters)
        {
            PresentParameters pp = presentationParameters[0];
            Size size = pp.Windowed ? window.ClientSize : Screen.PrimaryScreen.Bounds.Size;
            int w = pp.BackBufferWidth > 0 ? pp.BackBufferWidth : Math.Max(size.Width, 1);
            int h = pp.BackBufferHeight > 0 ? pp.BackBufferHeight : Math.Max(size.Height, 1);
            if (Canvas != null) Canvas.Dispose();
            if (back != null) back.Dispose();
            back = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            Canvas = Graphics.FromImage(back);
        }

        /// <summary>
        /// Always reports success here, unlike Direct3D, which returns false once the device is
        /// lost or needs a reset.
        /// </summary>
        public bool CheckCooperativeLevel(out int result)
        {
            result = (int)ResultCode.Success;
            return true;
        }

        /// <summary>
        /// Depth and stencil values are ignored, since this stub has no depth or stencil buffer.
        /// </summary>
        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
        {
            if ((flags & ClearFlags.Target) != 0) Canvas.Clear(color);
        }

        public void BeginScene() { }

        public void EndScene() { }

        public void Present()
        {
            if (window.IsDisposed || !window.IsHandleCreated) return;
            using (Graphics g = window.CreateGraphics())
                g.DrawImage(back, new Rectangle(Point.Empty, window.ClientSize));
        }

        public void Dispose()
        {
            Canvas.Dispose();
            back.Dispose();
        }
    }

    public class Texture : IDisposable
    {
        internal Bitmap Image;

        public bool Disposed { get; private set; }

        // The picture is stretched to sides that are powers of two, as a Direct3D texture is.
        public Texture(Device device, Bitmap image, Usage usage, Pool pool)
        {
            Image = new Bitmap(image, Side(image.Width), Side(image.Height));
        }

        private static int Side(int n)
        {
            int p = 1;
            while (p < n) p *= 2;
            return p;
        }

        public void Dispose()
        {
            if (Disposed) return;
            Image.Dispose();
            Disposed = true;
        }
    }

    public class Sprite : IDisposable
    {
        private readonly Device device;

        public Sprite(Device device)
        {
            this.device = device;
        }

        public void Begin(SpriteFlags flags) { }

        public void End() { }

        // Draws the source rectangle of the texture (all of it when empty) at position, stretched to
        // size, tinted and faded by color. A source rectangle that reaches past the texture is cut
        // to it, so a small placeholder picture still fills the destination.
        public void Draw2D(Texture srcTexture, Rectangle srcRectangle, SizeF destinationSize, PointF rotationCenter, float rotationAngle, PointF position, Color color)
        {
            // Rotation center and angle are ignored here, unlike Direct3D, which rotates the
            // sprite.
            Rectangle whole = new Rectangle(Point.Empty, srcTexture.Image.Size);
            Rectangle src = Rectangle.Intersect(srcRectangle, whole);
            if (src.Width <= 0 || src.Height <= 0) src = whole;
            Rectangle dest = new Rectangle((int)position.X, (int)position.Y, (int)destinationSize.Width, (int)destinationSize.Height);
            ColorMatrix tint = new ColorMatrix();
            tint.Matrix00 = color.R / 255f;
            tint.Matrix11 = color.G / 255f;
            tint.Matrix22 = color.B / 255f;
            tint.Matrix33 = color.A / 255f;
            using (ImageAttributes attributes = new ImageAttributes()) {
                attributes.SetColorMatrix(tint);
                device.Canvas.DrawImage(srcTexture.Image, dest, src.X, src.Y, src.Width, src.Height, GraphicsUnit.Pixel, attributes);
            }
        }

        public void Dispose() { }
    }

    public class Font : IDisposable
    {
        private readonly Device device;
        private readonly System.Drawing.Font font;

        public Font(Device device, System.Drawing.Font font)
        {
            this.device = device;
            this.font = font;
        }

        /// <summary>
        /// Ignores the sprite and returns the font's height whatever the text, unlike Direct3D,
        /// which returns the drawn text's height.
        /// </summary>
        public int DrawText(Sprite sprite, string text, int x, int y, Color color)
        {
            using (SolidBrush brush = new SolidBrush(color))
                device.Canvas.DrawString(text, font, brush, x, y, StringFormat.GenericTypographic);
            return font.Height;
        }

        public void Dispose()
        {
            font.Dispose();
        }
    }
}
