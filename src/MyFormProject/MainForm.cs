/*
 * Runs the puzzle window. A Funciones instance holds the tiles and the board, and the form draws
 * them through an offscreen bitmap with a move-count panel beneath. Menu choices and mouse clicks
 * become board changes. Each handler that changes the board repaints at once with InvokePaint,
 * which calls the Paint handler directly. Changing the size, the grid or the picture calls
 * generar, which puts the board back in solved order; Nuevo shuffles it with random legal slides.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;





namespace MyFormProject {
   /// <summary>
   /// Summary description for MainForm.
   /// </summary>
   class MainForm : System.Windows.Forms.Form {
      Bitmap      buffer;
      Graphics    gBuffer;
      /// <summary>
      /// Board side in pixels. The window height adds 120 to this for the panel, the caption and
      /// the menu.
      /// </summary>
      int         ladoCuadrado = 300;
      /// <summary>
      /// Tiles per row and column. This must match the num last given to generar, because painting
      /// and clicks index funciones.posiciones with it.
      /// </summary>
      int         celdas = 4;
      Funciones   funciones;
      int         movimientos = 0;
      frmAyuda    ayuda = new frmAyuda();
      
      private System.Windows.Forms.MenuItem menuNuevo;
      private System.Windows.Forms.OpenFileDialog openFileDialog;
      private System.Windows.Forms.MenuItem menu44;
      private System.Windows.Forms.MenuItem menuMediano;
      private System.Windows.Forms.MenuItem menu55;
      private System.Windows.Forms.MenuItem menuAyuda;
      private System.Windows.Forms.MenuItem menuFichas;
      private System.Windows.Forms.MenuItem menuSeparador1;
      private System.Windows.Forms.MenuItem menuConfigurar;
      private System.Windows.Forms.MenuItem menuGrande;
      private System.Windows.Forms.MenuItem menuSeparador3;
      private System.Windows.Forms.MenuItem menu66;
      private System.Windows.Forms.MenuItem menu33;
      private System.Windows.Forms.MenuItem menuAbrirImagen;
      private System.Windows.Forms.MainMenu mainMenu;
      private System.Windows.Forms.MenuItem menuSalir;
      private System.Windows.Forms.MenuItem menuTamano;
      private System.Windows.Forms.MenuItem menuPequeno;
      private System.Windows.Forms.MenuItem menuSeparador2;
      private System.Windows.Forms.MenuItem menuJuego;

      public MainForm() {
         InitializeComponent();
         Width  = ladoCuadrado;
         Height = ladoCuadrado+120;

         
         funciones   = new Funciones(new ResourceManager(typeof(MainForm)), celdas, ladoCuadrado);
         Icon        = funciones.iconoValnero;
         
         buffer      = new Bitmap(ladoCuadrado, ladoCuadrado);
         
         
         MouseDown       += new MouseEventHandler(eventoClick);
         Paint           += new PaintEventHandler(eventoDibujar);
         menuNuevo.Click += new EventHandler(eventoNuevo);
         menu66.Click    += new EventHandler(eventoCeldas);
         menu55.Click    += new EventHandler(eventoCeldas);
         menu44.Click    += new EventHandler(eventoCeldas);
         menu33.Click    += new EventHandler(eventoCeldas);
         menuPequeno.Click      += new EventHandler(eventoCeldas);
         menuMediano.Click    += new EventHandler(eventoCeldas);
         menuGrande.Click    += new EventHandler(eventoCeldas);
         menuAyuda.Click    += new EventHandler(eventoAyuda);
         menuAbrirImagen.Click += new EventHandler(eventoAbrir);
         menuSalir.Click  += new EventHandler(eventoSalir);
        
         CenterToScreen();
         
         Width  = ladoCuadrado;
         Height = ladoCuadrado+120;
      }
      
      /// <summary>
      /// Disposing the main form destroys its window, which ends the message loop started by
      /// Application.Run.
      /// </summary>
      void eventoSalir(object sender, System.EventArgs e) {
         ayuda.Dispose();
         Dispose();
      }
      
      void eventoAbrir(object sender, System.EventArgs e) {
      
         openFileDialog.Filter = "Archivos de imagen (*.jpg)|*.jpg";
         
         // A Cancel keeps the current picture, even when the dialog still holds the file name of an
         // earlier opening.
         if (openFileDialog.ShowDialog() != DialogResult.OK)
            return;
         
         // The help window may be showing fondo, so it is closed before that bitmap is disposed.
         ayuda.Dispose();
         funciones.fondo.Dispose();
          
         funciones.fondo = new Bitmap(openFileDialog.FileName);
         // generar scales this file into a new fondo and resets the board to solved order, but the
         // move count stays as it was.
         funciones.generar(celdas, ladoCuadrado, new Bitmap(openFileDialog.FileName));
         
         using (Graphics g = CreateGraphics())
            InvokePaint(this, new PaintEventArgs(g, Bounds));
      
      }
      
      /// <summary>
      /// A disposed form cannot be shown again, so a new help window is made each time. It gets the
      /// same fondo bitmap, not a copy.
      /// </summary>
      void eventoAyuda(object sender, System.EventArgs e) {
      
         ayuda.Dispose();
         ayuda      = new frmAyuda();
         ayuda.fondo = funciones.fondo;
         ayuda.Icon = Icon;
         ayuda.Show();
      }
      
      /// <summary>
      /// Serves both the size items and the grid items: the item's Text picks the change, so it
      /// must match the strings set in InitializeComponent exactly. Text that matches no case
      /// changes nothing, but the board is still rebuilt.
      /// </summary>
      void eventoCeldas(object sender, System.EventArgs e) {
      
         // The current fondo is the source for the rebuilt picture, so going from 300 to 600
         // scales up the 300 pixel copy, not the original file.
         Bitmap  imagen = funciones.fondo;

	   switch(((MenuItem)sender).Text) {

		    case "Pequeño":
				   ladoCuadrado  =  300;
		     break;

		    case "Mediano":
		 	     ladoCuadrado = 450;
		     break;

		    case "Grande":
	 		     ladoCuadrado = 600;
		     break;

		    case "6 x 6":
		 	     celdas = 6;
		     break;

		    case "5 x 5":
		 	     celdas = 5;
		     break;

   		 case "4 x 4":
 		   	  celdas  = 4;
			     break;

 		    case "3 x 3":
	 		     celdas  = 3;
      		 break;

	   }
	 
	   movimientos = 0;

	   buffer.Dispose();
	   buffer = new Bitmap(ladoCuadrado, ladoCuadrado);
      
	   funciones.generar(celdas, ladoCuadrado, imagen);
      
	   Width  = ladoCuadrado;
      Height = ladoCuadrado+120;
	   using (Graphics g = CreateGraphics())
	      InvokePaint(this, new PaintEventArgs(g, Bounds));
      }
      
      void eventoNuevo(object sender, System.EventArgs e) {
         movimientos = 0;
         mezclar();
      }
     
      private void InitializeComponent() {
         this.menuJuego = new System.Windows.Forms.MenuItem();
         this.menuSeparador2 = new System.Windows.Forms.MenuItem();
         this.menuPequeno = new System.Windows.Forms.MenuItem();
         this.menuTamano = new System.Windows.Forms.MenuItem();
         this.menuSalir = new System.Windows.Forms.MenuItem();
         this.mainMenu = new System.Windows.Forms.MainMenu();
         this.menuAbrirImagen = new System.Windows.Forms.MenuItem();
         this.menu33 = new System.Windows.Forms.MenuItem();
         this.menu66 = new System.Windows.Forms.MenuItem();
         this.menuSeparador3 = new System.Windows.Forms.MenuItem();
         this.menuGrande = new System.Windows.Forms.MenuItem();
         this.menuConfigurar = new System.Windows.Forms.MenuItem();
         this.menuSeparador1 = new System.Windows.Forms.MenuItem();
         this.menuFichas = new System.Windows.Forms.MenuItem();
         this.menuAyuda = new System.Windows.Forms.MenuItem();
         this.menu55 = new System.Windows.Forms.MenuItem();
         this.menuMediano = new System.Windows.Forms.MenuItem();
         this.menu44 = new System.Windows.Forms.MenuItem();
         this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
         this.menuNuevo = new System.Windows.Forms.MenuItem();
         // 
         // menuJuego
         // 
         this.menuJuego.Index = 0;
         this.menuJuego.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                   this.menuNuevo,
                                                                                   this.menuSeparador1,
                                                                                   this.menuSalir});
         this.menuJuego.Text = "Juego";
         // 
         // menuSeparador2
         // 
         this.menuSeparador2.Index = 1;
         this.menuSeparador2.Text = "-";
         // 
         // menuPequeno
         // 
         this.menuPequeno.Index = 0;
         this.menuPequeno.Text = "Pequeño";
         // 
         // menuTamano
         // 
         this.menuTamano.Index = 0;
         this.menuTamano.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                   this.menuPequeno,
                                                                                   this.menuMediano,
                                                                                   this.menuGrande});
         this.menuTamano.Text = "Tamaño";
         // 
         // menuSalir
         // 
         this.menuSalir.Index = 2;
         this.menuSalir.Text = "Salir";
         // 
         // mainMenu
         // 
         this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                 this.menuJuego,
                                                                                 this.menuConfigurar,
                                                                                 this.menuAyuda});
         // 
         // menuAbrirImagen
         // 
         this.menuAbrirImagen.Index = 4;
         this.menuAbrirImagen.Text = "Abrir imagen";
         // 
         // menu33
         // 
         this.menu33.Index = 0;
         this.menu33.Text = "3 x 3";
         // 
         // menu66
         // 
         this.menu66.Index = 3;
         this.menu66.Text = "6 x 6";
         // 
         // menuSeparador3
         // 
         this.menuSeparador3.Index = 3;
         this.menuSeparador3.Text = "-";
         // 
         // menuGrande
         // 
         this.menuGrande.Index = 2;
         this.menuGrande.Text = "Grande";
         // 
         // menuConfigurar
         // 
         this.menuConfigurar.Index = 1;
         this.menuConfigurar.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                 this.menuTamano,
                                                                                 this.menuSeparador2,
                                                                                 this.menuFichas,
                                                                                 this.menuSeparador3,
                                                                                 this.menuAbrirImagen});
         this.menuConfigurar.Text = "Configurar";
         // 
         // menuSeparador1
         // 
         this.menuSeparador1.Index = 1;
         this.menuSeparador1.Text = "-";
         // 
         // menuFichas
         // 
         this.menuFichas.Index = 2;
         this.menuFichas.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                  this.menu33,
                                                                                  this.menu44,
                                                                                  this.menu55,
                                                                                  this.menu66});
         this.menuFichas.Text = "Fichas";
         // 
         // menuAyuda
         // 
         this.menuAyuda.Index = 2;
         this.menuAyuda.Text = "Ayuda";
         // 
         // menu55
         // 
         this.menu55.Index = 2;
         this.menu55.Text = "5 x 5";
         // 
         // menuMediano
         // 
         this.menuMediano.Index = 1;
         this.menuMediano.Text = "Mediano";
         // 
         // menu44
         // 
         this.menu44.Index = 1;
         this.menu44.Text = "4 x 4";
         // 
         // menuNuevo
         // 
         this.menuNuevo.Index = 0;
         this.menuNuevo.Text = "Nuevo";
         // 
         // MainForm
         // 
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.ClientSize = new System.Drawing.Size(312, 341);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
         this.KeyPreview = true;
         this.MaximizeBox = false;
         this.Menu = this.mainMenu;
         this.Name = "MainForm";
         this.Text = "cells";

      }
      [STAThread]
      public static void Main(string[] args) {
        Application.Run(new MainForm());
      }

      /// <summary>
      /// Draws each slot's tile into buffer, then the panel, then buffer onto the form. The col
      /// wrap works as in generar: on a 300 pixel 4 by 4 board, slot 5 is column 1, row 1, at (75,
      /// 75).
      /// </summary>
      void eventoDibujar(object sender, PaintEventArgs ev) {
         int        anchoCelda = ladoCuadrado/celdas;

         int  i, col = -1, fila = 0;

         for (i=0; i< celdas*celdas; i++) {
            if ( col++ == celdas-1) {
               fila++; col = 0;
            }
            gBuffer = Graphics.FromImage(buffer);
            gBuffer.DrawImage(funciones.celdas[funciones.posiciones[i]],col*anchoCelda,
                  fila*anchoCelda);
            gBuffer.Dispose();
         } // fin del for
         
         imagenMovimientos(ev.Graphics);
         ev.Graphics.DrawImage(buffer,0, 0);
      } // fin de eventoDibujar

      /// <summary>
      /// Clears the area below the board to black and draws the label. The count follows as one
      /// digit image per decimal digit, 25 pixels apart from x=185, so 42 moves puts 4 at 185 and 2
      /// at 210.
      /// </summary>
      public void  imagenMovimientos(Graphics g) {

         int       posX =  20;
         string    texto = movimientos.ToString();
         int       digito;
         int       n;
         
         Brush negro = new SolidBrush(Color.Black);
         
         g.FillRectangle(negro, new Rectangle(0, ladoCuadrado, ladoCuadrado, 200));
         negro.Dispose();
         
         g.DrawImage(funciones.bmpMovimientos, 10, ladoCuadrado+5);
         
         for (n=0; n<texto.Length; n++) {
            digito = Convert.ToInt16(texto.Substring(n, 1));
            g.DrawImage(funciones.numeros[digito], posX+165, ladoCuadrado+2);
            posX = posX+25;
         }
         
         g.DrawImage(funciones.firma, ((ClientSize.Width-180) / 2), ladoCuadrado + 25, 180, 50);
      }


      /// <summary>
      /// Slides the clicked tile into the empty slot when that slot is a neighbour, and counts one
      /// move. On a 300 pixel 4 by 4 board, a click at (160, 80) gives column 2, row 1, slot 6; if
      /// slot 7 holds the hole, the tile moves right.
      /// </summary>
      void eventoClick(object sender, MouseEventArgs ev) {
         
         int  xx, yy;

         int  anchoCelda = ladoCuadrado/celdas;

         int  pos = 0;
     
         // Click position becomes a column and a row; a click in the panel below the board, or right
         // of it, gives a row or column past the end and is dropped by the range check.
         xx = ev.X/anchoCelda;
         yy = ev.Y/anchoCelda;

         int ultima = celdas*celdas-1;

         pos   = xx + yy * celdas;
         
         if (pos < 0 || pos > ultima || xx > celdas-1)
            return;
         
         // The xx tests stop left and right moves from wrapping across rows. At most one of the
         // four tests swaps, because only one slot holds the hole and after a swap that slot is
         // the clicked one.
         if (pos-1 > -1  && xx > 0 &&
            funciones.posiciones[pos-1] == ultima) {
               funciones.posiciones[pos-1] = funciones.posiciones[pos];
               funciones.posiciones[pos]   =  ultima;
               movimientos++;
         }

         if (pos+1 < celdas*celdas && xx < celdas-1  && 
            funciones.posiciones[pos+1] == ultima)  {
               funciones.posiciones[pos+1] = funciones.posiciones[pos];
               funciones.posiciones[pos]   = ultima;
               movimientos++;
         }

         if (pos+celdas < celdas*celdas &&
            funciones.posiciones[pos+celdas] == ultima) {
               funciones.posiciones[pos+celdas] = funciones.posiciones[pos];
               funciones.posiciones[pos]        = ultima;
               movimientos++;
         }

         if (pos-celdas > -1  && 
                funciones.posiciones[pos-celdas] == ultima)  {
               funciones.posiciones[pos-celdas] = funciones.posiciones[pos];
               funciones.posiciones[pos]        =  ultima;
               movimientos++;
         }
         using (Graphics g = CreateGraphics())
            InvokePaint(this, new PaintEventArgs(g, Bounds));
      }

      /// <summary>
      /// Shuffles with celdas*30 random slides, 120 on a 4 by 4 board, so the board stays solvable;
      /// slides against an edge do nothing. Each step is painted at once, so the shuffle is shown
      /// as it runs.
      /// </summary>
      void mezclar() {

         Random r = new Random();
         int    m;
        
         for (int con=0; con<celdas*30; con++) {
            // NextDouble is below 1, so m is 0 to 3, one of the four directions of
            // cambiaPosiciones.
            m = (int) (r.NextDouble()*4);
            funciones.cambiaPosiciones(m);
            using (Graphics g = CreateGraphics())
               InvokePaint(this, new PaintEventArgs(g, Bounds));
         }

      }

   }
}
