/*
 * Loads images stored in a PAC_Imagen record and renders them into bitmaps of a requested size
 * without distorting their proportions. LeerImagen decodes the record's bytes once, as a Metafile
 * when Formato is "EMF", and keeps the result in the record's _ObjetoImagenCache.
 * GenerarBitmapDeImagen uses CuadrarSinDeformar to compute the fitted size, draws the image large
 * first, and then reduces it, centred, into a bitmap of exactly the requested size.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Data.Linq;
using BD;

namespace InterfazBD
{
    internal class Utilidades
    {
        /// <summary>
        /// Both sides are scaled by the smaller ratio, so the result fits inside the target on both
        /// axes. For example, 200x100 into 50x50 gives r1=0.25 and r2=0.5, so r=0.25 and the result
        /// is 50x25.
        /// </summary>
        internal static Size CuadrarSinDeformar(SizeF original, SizeF nuevoTamaño)
        {
            float r1 = nuevoTamaño.Width / original.Width;
            float r2 = nuevoTamaño.Height / original.Height;

            float r = Math.Min(r1, r2);

            return Size.Round(new SizeF(r*original.Width, r*original.Height));
        }

        /// <summary>
        /// The fitted size goes through the Size overload, so it is rounded to whole units. The
        /// offsets use only the target's width and height, so the rectangle is placed relative to
        /// the target's top-left corner.
        /// </summary>
        internal static RectangleF CuadrarSinDeformar(RectangleF original, RectangleF nuevoTamaño)
        {
            SizeF tMedio = CuadrarSinDeformar(original.Size, nuevoTamaño.Size);

            return new RectangleF((nuevoTamaño.Width - tMedio.Width) / 2, (nuevoTamaño.Height - tMedio.Height) / 2, tMedio.Width, tMedio.Height);
        }

        internal static Image LeerImagen(PAC_Imagen elemento)
        {
            // A cached image is returned even if Imagen has changed since it was decoded.
            if (elemento._ObjetoImagenCache != null)
                return elemento._ObjetoImagenCache;

            if (elemento.Imagen == null)
                return null;

            // The stream is not closed because an image read with Image.FromStream keeps using its
            // stream.
            var ms = new System.IO.MemoryStream(elemento.Imagen.ToArray());

            if (elemento.Formato == "EMF")
                elemento._ObjetoImagenCache = new Metafile(ms);
            else
                elemento._ObjetoImagenCache = Image.FromStream(ms);

            return elemento._ObjetoImagenCache;
        }

        internal static Bitmap GenerarBitmapDeImagen(Image imagen, Size tam)
        {
            if (imagen == null)
                return new Bitmap(1, 1);

            // The same instance is returned here, so disposing the result also disposes the input.
            if ((imagen.Size == tam) && (imagen is Bitmap))
            {
                return imagen as Bitmap;
            }
            else
            {
                // En caso de querer un tamaño muy pequeño, no dan buenos resultados los reescalados que 
                // hace .NET. Así que primero se reescala a un tamaño mucho mayor y luego se reduce al tamaño
                // objetivo.
                int escala = 1;
                // Widths up to 16 use a factor of 8, up to 64 a factor of 4, and up to 256 a
                // factor of 2. Larger widths keep a factor of 1.
                if (tam.Width <= 16)
                {
                    escala = 8;
                }
                else if (tam.Width <= 64)
                {
                    escala = 4;
                }
                else if (tam.Width <= 128)
                {
                    escala = 2;
                }
                else if (tam.Width <= 256)
                {
                    escala = 2;
                }

                // El reescalado debe ser sin deformar la imagen
                Size sinDeformar = CuadrarSinDeformar(imagen.Size, tam);
                // A side that rounds to zero keeps one pixel, so a very elongated image still fits.
                sinDeformar = new Size(Math.Max(1, sinDeformar.Width), Math.Max(1, sinDeformar.Height));

                var bmp = new Bitmap(sinDeformar.Width * escala, sinDeformar.Height * escala);
                var gfxBmp = Graphics.FromImage(bmp);
                gfxBmp.SmoothingMode = SmoothingMode.AntiAlias;
                gfxBmp.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                gfxBmp.CompositingQuality = CompositingQuality.HighQuality;
                gfxBmp.InterpolationMode = InterpolationMode.HighQualityBicubic;

                Rectangle origenImg = new Rectangle(0, 0, imagen.Size.Width, imagen.Size.Height);
                if (imagen is System.Drawing.Imaging.Metafile)
                {
                    GraphicsUnit unidad = new GraphicsUnit();
                    RectangleF TamanoOriginal = (imagen as Metafile).GetBounds(ref unidad);

                    origenImg = new Rectangle((int)TamanoOriginal.X, (int)TamanoOriginal.Y, (int)TamanoOriginal.Width, (int)TamanoOriginal.Height);

                    // This header-bounds rectangle replaces the one from GetBounds and is the one
                    // used as the drawing source.
                    origenImg = (imagen as Metafile).GetMetafileHeader().Bounds;   // Como al leer, pero sin pasar a 96 ppp.
                }

                gfxBmp.DrawImage(imagen, new Rectangle(0, 0, bmp.Width, bmp.Height), origenImg, GraphicsUnit.Pixel);
                gfxBmp.Dispose();

                // For example, a 200x100 image with tam 32x32 fits as 32x16. With a factor of 4 it
                // is first drawn at 128x64, then reduced into the rectangle (0,8,32,16).
                var bmp2 = new Bitmap(tam.Width, tam.Height);
                var gfx2 = Graphics.FromImage(bmp2);
                gfx2.SmoothingMode = SmoothingMode.AntiAlias;
                gfx2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                gfx2.CompositingQuality = CompositingQuality.HighQuality;
                gfx2.InterpolationMode = InterpolationMode.HighQualityBicubic;
                gfx2.DrawImage(bmp, new Rectangle((bmp2.Width - sinDeformar.Width) / 2, (bmp2.Height - sinDeformar.Height) / 2, sinDeformar.Width, sinDeformar.Height), new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
                bmp.Dispose();
                gfx2.Dispose();

                return bmp2;
            }
        }
    }
}
