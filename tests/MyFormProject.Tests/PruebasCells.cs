using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Xunit;

namespace MyFormProject.Tests {
   /// <summary>
   /// Each job of the program through a MainForm built by its own constructor; it needs an X
   /// display (.ci/run starts Xvfb).
   /// </summary>
   public class PruebasCells : IDisposable {

      MainForm    form = new MainForm();

      public void Dispose() {
         form.Dispose();
      }

      object Campo(string nombre) {
         return typeof(MainForm).GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
      }

      void PonerCampo(string nombre, object valor) {
         typeof(MainForm).GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, valor);
      }

      Funciones funciones { get { return (Funciones) Campo("funciones"); } }

      void Pulsar(string menu) {
         ((MenuItem) Campo(menu)).PerformClick();
      }

      // A left click on the window at (x, y), as the program's MouseDown handler receives it.
      void Clic(int x, int y) {
         typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(form, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
      }

      // The blank and the tile in slot lugar trade places.
      void PonerVacio(int lugar) {
         int[] posiciones = funciones.posiciones;
         int   vacio = Array.IndexOf(posiciones, posiciones.Length-1);
         posiciones[vacio] = posiciones[lugar];
         posiciones[lugar] = posiciones.Length-1;
      }

      static bool Resuelto(int[] posiciones) {
         return posiciones.SequenceEqual(Enumerable.Range(0, posiciones.Length));
      }

      [Fact]
      public void Inicio_TableroResueltoDeLaFotoIncrustada() {
         Assert.Equal(16, funciones.celdas.Length);
         Assert.True(Resuelto(funciones.posiciones));
         Assert.Equal(0, Campo("movimientos"));
         Assert.Equal(300, funciones.fondo.Width);
         Assert.Equal(funciones.fondo.GetPixel(80, 80).ToArgb(), funciones.celdas[5].GetPixel(5, 5).ToArgb());
         Assert.Equal(Color.Black.ToArgb(), funciones.celdas[15].GetPixel(37, 37).ToArgb());
         Assert.NotNull(form.Icon);
         Assert.Same(funciones.iconoValnero, form.Icon);
      }

      [Fact]
      public void Nuevo_MezclaConMovimientosLegalesYCeroMovimientos() {
         PonerCampo("movimientos", 5);
         Pulsar("menuNuevo");
         Assert.Equal(0, Campo("movimientos"));
         Assert.False(Resuelto(funciones.posiciones));
         Assert.True(Resuelto(funciones.posiciones.OrderBy(p => p).ToArray()));
      }

      [Fact]
      public void Clic_JuntoAlVacioLoDeslizaYCuenta() {
         Clic(2*75+10, 3*75+10);
         Assert.Equal(15, funciones.posiciones[14]);
         Assert.Equal(14, funciones.posiciones[15]);
         Assert.Equal(1, Campo("movimientos"));
      }

      [Fact]
      public void Tamano_CambiaElLadoYCortaDeNuevoResuelto() {
         Clic(2*75+10, 3*75+10);
         Pulsar("menuMediano");
         Assert.Equal(450, Campo("ladoCuadrado"));
         Assert.Equal(450, ((Bitmap) Campo("buffer")).Width);
         Assert.Equal(112, funciones.celdas[0].Width);
         Assert.Equal(450, form.Width);
         Assert.True(Resuelto(funciones.posiciones));
         Assert.Equal(0, Campo("movimientos"));
      }

      [Fact]
      public void Fichas_CortaConEsasFichasResuelto() {
         Clic(2*75+10, 3*75+10);
         Pulsar("menu55");
         Assert.Equal(5, Campo("celdas"));
         Assert.Equal(25, funciones.posiciones.Length);
         Assert.True(Resuelto(funciones.posiciones));
         Assert.Equal(0, Campo("movimientos"));
      }

      [Fact]
      public void AbrirImagen_CadaFichaMuestraSuParteDeLaImagen() {
         // Four plain quarters at twice the board side, so the cut also has to scale it.
         Bitmap imagen = new Bitmap(600, 600);
         Graphics g = Graphics.FromImage(imagen);
         g.FillRectangle(Brushes.Red, 0, 0, 300, 300);
         g.FillRectangle(Brushes.Blue, 300, 0, 300, 300);
         g.FillRectangle(Brushes.Lime, 0, 300, 300, 300);
         g.FillRectangle(Brushes.Yellow, 300, 300, 300, 300);

         funciones.generar(4, 300, imagen);

         Assert.Equal(Color.Red.ToArgb(), funciones.celdas[1].GetPixel(37, 37).ToArgb());
         Assert.Equal(Color.Blue.ToArgb(), funciones.celdas[2].GetPixel(37, 37).ToArgb());
         Assert.Equal(Color.Lime.ToArgb(), funciones.celdas[8].GetPixel(37, 37).ToArgb());
         Assert.Equal(Color.Yellow.ToArgb(), funciones.celdas[14].GetPixel(37, 37).ToArgb());
      }

      [Fact]
      public void Ayuda_MuestraLaImagenActual() {
         Pulsar("menuAyuda");
         frmAyuda ayuda = (frmAyuda) Campo("ayuda");
         Assert.True(ayuda.Visible);
         Assert.Same(funciones.fondo, ayuda.fondo);
         Assert.Same(form.Icon, ayuda.Icon);
      }

      [Fact]
      public void Salir_CierraAmbasVentanas() {
         Pulsar("menuAyuda");
         frmAyuda ayuda = (frmAyuda) Campo("ayuda");
         Pulsar("menuSalir");
         Assert.True(form.IsDisposed);
         Assert.True(ayuda.IsDisposed);
      }

      [Fact]
      public void CambiaPosiciones_DireccionesYBordes() {
         Funciones f = new Funciones(new ResourceManager(typeof(MainForm)), 4, 300);

         // Blank bottom right: right and down are off the board.
         Assert.Equal(15, f.cambiaPosiciones(0));
         Assert.Equal(15, f.cambiaPosiciones(3));
         Assert.True(Resuelto(f.posiciones));

         // Left, then up, then right: each returns the blank's slot before the move.
         Assert.Equal(15, f.cambiaPosiciones(1));
         Assert.Equal(14, f.cambiaPosiciones(2));
         Assert.Equal(10, f.cambiaPosiciones(0));
         Assert.Equal(15, f.posiciones[11]);
         Assert.Equal(11, f.posiciones[10]);
         Assert.Equal(10, f.posiciones[14]);

         // Up to the top row, where up does nothing.
         f.cambiaPosiciones(2);
         f.cambiaPosiciones(2);
         Assert.Equal(3, f.cambiaPosiciones(2));
         Assert.Equal(15, f.posiciones[3]);

         // No wrap from the end of one row to the start of the next, nor back.
         f.cambiaPosiciones(0);
         Assert.Equal(15, f.posiciones[3]);
         f.cambiaPosiciones(3);
         f.cambiaPosiciones(1);
         f.cambiaPosiciones(1);
         f.cambiaPosiciones(1);
         Assert.Equal(4, f.cambiaPosiciones(1));
         Assert.Equal(15, f.posiciones[4]);
      }

      [Fact]
      public void Clic_BordesYFichasLejanasNoMueven() {
         // A tile not beside the blank, and the panel just below the blank.
         Clic(10, 10);
         Clic(3*75+10, 300+10);
         Assert.True(Resuelto(funciones.posiciones));

         // A tile at the left edge beside a blank at the end of the row above.
         PonerVacio(3);
         Clic(10, 75+10);
         Assert.Equal(15, funciones.posiciones[3]);

         // A tile at the right edge beside a blank at the start of the row below.
         PonerVacio(4);
         Clic(3*75+10, 10);
         Assert.Equal(15, funciones.posiciones[4]);
         Assert.Equal(0, Campo("movimientos"));

         // The tile just below the blank does move up.
         Clic(10, 2*75+10);
         Assert.Equal(15, funciones.posiciones[8]);
         Assert.Equal(1, Campo("movimientos"));

         // Right of the board, on the row of a blank at its end: a wider window leaves such a strip.
         PonerVacio(11);
         Clic(4*75+10, 2*75+10);
         Assert.Equal(15, funciones.posiciones[11]);
         Assert.Equal(1, Campo("movimientos"));
      }
   }
}
