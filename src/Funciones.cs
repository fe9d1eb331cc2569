/*
 * Cuts a square picture into a grid of bevelled tile bitmaps and keeps the board arrangement for a
 * sliding-tile puzzle. generar scales the picture to the board size, loads the digit, label,
 * signature and icon images by resource name, slices the tiles and resets the board to solved
 * order. cambiaPosiciones slides one tile into the empty slot. posiciones and celdas are public
 * and the form reads and changes them directly, so generar must run before either is used.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Resources;


using System.Globalization;

internal class Funciones {

    public Bitmap fondo;
    /// <summary>
    /// Maps each board slot to a tile: posiciones[slot] names the tile drawn there, and the value
    /// numero*numero-1 marks the empty slot.
    /// </summary>
    public int[] posiciones;
    /// <summary>
    /// Tiles in row-major order of the picture; the last one is painted black to act as the hole.
    /// </summary>
    public Bitmap[] celdas;
    public Bitmap[] numeros = new Bitmap[10];
    public  Bitmap bmpMovimientos;
    public Bitmap firma;
      
    int         anchoCelda;
    int         ladoCuadrado = 0;
    int         numero;

    ResourceManager rm;
    public Icon iconoValnero;

    public Funciones(ResourceManager RM, int num, int lado) {
        rm = RM;
        generar(num, lado, null);
    }

    /// <summary>
    /// Rebuilds every piece of state for a num by num grid on a lado pixel board. Tiles are cut
    /// from the scaled copy in fondo, not from imagen, so a picture of any size works.
    /// </summary>
    public void generar(int num, int lado, Bitmap imagen) {
        Pen blanco = new Pen(Color.White, 1);
        Pen negro = new Pen(Color.Black, 1);
        numero = num;
        ladoCuadrado = lado;
        fondo = new Bitmap(ladoCuadrado, ladoCuadrado);
        
            
        int  i, fila, col;

        if (imagen == null ) {
            imagen = (Bitmap) rm.GetObject("foto1", CultureInfo.CurrentCulture);
        }
         numeros[0] = (Bitmap) rm.GetObject("0", CultureInfo.CurrentCulture);
         numeros[1] = (Bitmap) rm.GetObject("1", CultureInfo.CurrentCulture);
         numeros[2] = (Bitmap) rm.GetObject("2", CultureInfo.CurrentCulture);
         numeros[3] = (Bitmap) rm.GetObject("3", CultureInfo.CurrentCulture);
         numeros[4] = (Bitmap) rm.GetObject("4", CultureInfo.CurrentCulture);
         numeros[5] = (Bitmap) rm.GetObject("5", CultureInfo.CurrentCulture);
         numeros[6] = (Bitmap) rm.GetObject("6", CultureInfo.CurrentCulture);
         numeros[7] = (Bitmap) rm.GetObject("7", CultureInfo.CurrentCulture);
         numeros[8] = (Bitmap) rm.GetObject("8", CultureInfo.CurrentCulture);
         numeros[9] = (Bitmap) rm.GetObject("9", CultureInfo.CurrentCulture);
         bmpMovimientos = (Bitmap) rm.GetObject("movimientos", CultureInfo.CurrentCulture);
         firma = (Bitmap) rm.GetObject("firma1", CultureInfo.CurrentCulture);
         iconoValnero = (Icon) rm.GetObject("valnero", CultureInfo.CurrentCulture);
         
         Graphics  gFondo;
      
         gFondo   = Graphics.FromImage(fondo);
         gFondo.DrawImage(imagen, 0, 0, ladoCuadrado, ladoCuadrado);
         gFondo.Dispose();

         posiciones   = new int[num*num];
         celdas = new Bitmap[num*num];
         // Integer division: 450/4 gives 112, so the tiles cover 448 pixels and the last 2 rows
         // and columns of fondo go unused.
         anchoCelda = ladoCuadrado/num;        
         
         // col starts at -1 because the post-increment test moves it to 0 on the first pass. When
         // the old value is numero-1 it wraps to the next row; with numero 4, i=4 becomes column
         // 0, row 1.
         col = -1;
         fila = 0;

         for (i=0; i< numero*numero; i++) {
            posiciones[i] = i;
            celdas[i]      = new Bitmap(anchoCelda, anchoCelda);
            if (col++ == numero-1) {
               col = 0;
               fila++;
            }
            gFondo   = Graphics.FromImage(celdas[i]);
               gFondo.DrawImage(fondo, 
            new Rectangle(0,                   
            0, 
               anchoCelda, 
               anchoCelda), 
            new Rectangle(anchoCelda*col, 
               anchoCelda*fila, 
               anchoCelda, 
               anchoCelda),
               GraphicsUnit.Pixel);


                gFondo.DrawLine(blanco, 0, 0, anchoCelda, 0);
                gFondo.DrawLine(blanco, 0, 0, 0, anchoCelda);

                gFondo.DrawLine(negro, anchoCelda-1, 0, anchoCelda-1, anchoCelda-1);
                gFondo.DrawLine(negro, 0, anchoCelda-1, anchoCelda-1, anchoCelda-1);
                gFondo.Dispose();

         }

              // The last tile is blacked out so the empty slot, marked numero*numero-1 in
              // posiciones, shows as a hole.
              gFondo = Graphics.FromImage(celdas[numero*numero-1]);
              SolidBrush pincel = new SolidBrush(Color.Black);
              gFondo.FillRectangle(pincel, new Rectangle(0, 0, anchoCelda, anchoCelda));
              gFondo.Dispose();
              pincel.Dispose();
              blanco.Dispose();
              negro.Dispose();

     } // fin de generar();

  /// <summary>
  /// Moves the neighbour of the empty slot into it: Movimiento 0 takes the right neighbour, 1 the
  /// left, 2 the one above and 3 the one below. Any other value, or a move off the edge, changes
  /// nothing. Returns the empty slot's index from before the move.
  /// </summary>
  public int cambiaPosiciones(int Movimiento) {

   int  lugarVacio = 0;
   int  xx = 0,  yy = 0;

   bool   termina = false;
   int ultimo = numero*numero-1;
   // The flag stops the outer loop as well, so xx keeps the empty slot's column for the edge
   // checks below.
   for (yy = 0; yy < numero; yy++) {
   for (xx = 0; xx < numero; xx++)
     if (posiciones[xx+yy*numero] == ultimo)  {
       lugarVacio  = xx+yy*numero;
       termina = true;
       break;
     }
   if (termina)
      break;
 
   }


  // The column test stops a move from wrapping across rows: on a 4 by 4 board a hole at 7 is in
  // column 3, so slot 8 is not taken.
  if (Movimiento == 0 && lugarVacio+1 < numero*numero && xx != numero-1) {
       posiciones[lugarVacio]   = posiciones[lugarVacio+1];
       posiciones[lugarVacio+1] = ultimo;
   }
  
  if (Movimiento == 1 && lugarVacio-1 >= 0 && xx != 0) {
       posiciones[lugarVacio]   = posiciones[lugarVacio-1];
       posiciones[lugarVacio-1] =  ultimo;
   }

  if (Movimiento == 2 && lugarVacio-numero >= 0) {
       posiciones[lugarVacio]          = posiciones[lugarVacio-numero];
       posiciones[lugarVacio-numero]   =  ultimo;
   }

  if (Movimiento == 3 && lugarVacio+numero < numero*numero) {
       posiciones[lugarVacio]       = posiciones[lugarVacio+numero];
       posiciones[lugarVacio+numero] = ultimo;
   }

   return lugarVacio;

  } // fin de cambiaPosiciones
}

public class frmAyuda : System.Windows.Forms.Form {
   public Bitmap   fondo;
   public frmAyuda() {
      InitializeComponent();
   }
   

    private void InitializeComponent() {
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.ClientSize = new System.Drawing.Size(368, 333);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.Name = "frmAyuda";
        this.Text = "ValneRo - Cells, Imagen de muestra";
        this.Paint += new System.Windows.Forms.PaintEventHandler(this.eventoDibujar);
        this.CenterToScreen();
    }
   
    /// <summary>
    /// fondo must be set before the form is shown, because each Paint stretches it to the client
    /// size.
    /// </summary>
    void eventoDibujar(object sender, PaintEventArgs ev) {
        ev.Graphics.DrawImage(fondo, 0, 0, this.ClientSize.Width, this.ClientSize.Height);

    }

}
