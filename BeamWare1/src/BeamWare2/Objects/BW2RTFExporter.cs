/*
 * Builds an RTF report of a beam project through the native RCG32 document library and writes it
 * to a path the caller chooses. SaveProjectAsRTF drives the export. It first calls
 * SaveLayoutBitmap to draw the project layout, with each array's marker, number and optional
 * opening-angle wedge, into a temporary BMP next to the output file. It then writes header and
 * footer tables, a project summary, the layout picture, an overview table built row by row by
 * getLineArrayList, and one detail page per array. Every library call takes the same docid and
 * must follow the library's nesting of section, header/footer, table row and cell blocks.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BeamWare1;
using BwBase;
using BeamWare2;

namespace BeamWare2.Objects
{
	/// <summary>
	/// Stateless holder for the RCG32 imports and the export routines; all members are static, so
	/// the document handle is passed from call to call rather than stored.
	/// </summary>
	public class BW2RTFExporter
	{
		/// <summary>
		/// Numeric arguments for the library calls. Several share a value: RCG_CENTER, RCG_HDR and
		/// RCG_PAGE are 1, and RCG_RIGHT, RCG_BREAK_PAGE, RCG_FHDR, RCG_NUMPAGES and RCG_BOLD are
		/// 2. Each one only has meaning for the call it is passed to, so one name must not be
		/// swapped for another with the same number.
		/// </summary>
		private static int RCG_CENTER = 1,
			RCG_RIGHT = 2,
			RCG_LEFT = 1024,
			RCG_BREAK_PAGE = 2,
			RCG_HDR = 1,
			RCG_FHDR = 2,
			RCG_LHDR = 3,
			RCG_RHDR = 4,
			RCG_FTR = 5,
			RCG_FFTR = 6,
			RCG_LFTR = 7,
			RCG_RFTR = 8,
			RCG_PAGE = 1,
			RCG_NUMPAGES = 2,
			RCG_BOLD = 2;

		/// <summary>
		/// Twips per centimetre. Cell widths below are built from multiples of it, so 3 * CM_TWIPS
		/// gives a 1701-wide cell and 4 * CM_TWIPS gives 2268.
		/// </summary>
		public const int CM_TWIPS = 567;
				
		/// <summary>
		/// Opens a new in-memory document and returns the integer handle (docid) that every other
		/// import in this class takes.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgNewDoc();

		/// <summary>
		/// Closes the handle from RcgNewDoc; SaveProjectAsRTF calls it last, after RcgSaveFile.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgEndDoc( int docid );

		#region Section Functions
		/// <summary>
		/// Starts the section that the header, footer and body text are written into; it is called
		/// right after RcgNewDoc.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgInitSect( int docid );

		/// <summary>
		/// Section layout settings (columns, spacing, page break, first page number).
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgSectInfo( int docid, int columns, int colSpace, int newPage, int firstPageNo );
		#endregion

		#region Style & Property Functions
		/// <summary>
		/// Selects a paragraph style by id.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgParaStyleId( int docid, int id );

		/// <summary>
		/// Sets paragraph alignment for the text that follows; this file passes RCG_LEFT,
		/// RCG_CENTER or RCG_RIGHT.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgParaFlags( int docid, int flags );

		/// <summary>
		/// Clears paragraph properties; the export calls it after centred headings so that tables
		/// that follow do not inherit the centring.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgResetParaProp( int docid );

		/// <summary>
		/// Clears text properties; the export calls it at the start of each value cell before
		/// setting the regular, non-bold font.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgResetTextProp( int docid );
		#endregion

		#region Text Insert Functions
		/// <summary>
		/// Switches output from header/footer definitions to the body text of the section.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgBeginSectText( int docid );

		/// <summary>
		/// Sets typeface, point size and style (0 for regular or RCG_BOLD) for the text that
		/// follows; setReset is always 1 in this file. As with all string parameters here, the
		/// string is marshalled with the default P/Invoke character set.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgTextFont( int docid, string typeface, int pointSize,  int style, int setReset );

		/// <summary>
		/// Sets the text colour; every call in this file passes 0 for both arguments.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgTextColor( int docid, int curColor, int foreground );

		/// <summary>
		/// Appends text at the current position, which is the current cell inside a cell block;
		/// newlines in the string split it into several lines.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgInsertText( int docid, string text );

		/// <summary>
		/// Writes the finished document to outFile; SaveProjectAsRTF calls it once, with the path
		/// it was given.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgSaveFile( int docid, string outFile );
		#endregion

		#region Graphic Insert Functions
		/// <summary>
		/// Embeds an image file at the current position with the given width and height; linked is
		/// 0 here.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgInsertPictFile( int docid, string file, int width, int height, int linked ); 
		#endregion

		#region Header/Footer functions
		/// <summary>
		/// Inserts a page-number field; the footer passes RCG_PAGE so each page shows its own
		/// number.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgInsertPageField( int docid, int InsertPageNo );

		/// <summary>
		/// Opens a header or footer definition of the given type (RCG_HDR or RCG_FTR here); content
		/// up to RcgEndHdrFtr goes into it.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgBeginHdrFtr( int docid, int HdrFtrType );

		/// <summary>
		/// Closes the header or footer opened by RcgBeginHdrFtr.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgEndHdrFtr( int docid );
		#endregion

		#region Table Functions
		/// <summary>
		/// Starts a table row. The cells are then declared in order with RcgNextCellInfo, and each
		/// gets a matching RcgBeginCellText/RcgEndCellText pair in the same order before
		/// RcgEndTableRow.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgBeginTableRow( int docid, int indent, int heigth, int just, int IsHdr, int CellMargin );

		/// <summary>
		/// Moves output into the next declared cell of the current row.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgBeginCellText( int docid );

		/// <summary>
		/// Declares one cell of the current row: its width, alignment, background colour and the
		/// four border widths. The number of calls sets the number of cells that must be filled
		/// before the row ends.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgNextCellInfo( int docid, int width, int valign, int shading, int BackColor,   int LeftWidth, int RightWidth, int TopWidth, int BotWidth, int MergeFlags );

		/// <summary>
		/// Finishes the cell begun by RcgBeginCellText.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgEndCellText( int docid );

		/// <summary>
		/// Closes the row after all its cells have been filled.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgEndTableRow( int docid );
		#endregion

		/// <summary>
		/// Inserts a break of the given type; the export passes RCG_BREAK_PAGE so that each array's
		/// details start on a new page.
		/// </summary>
		[DllImport( "RCG32.dll" )]
		public static extern int RcgInsertBreak( int docid, int BreakType );

		//---------------------------------------------------------------------------------

		public static void SaveProjectAsRTF( String filename, RHProject project, FormBeamWare2 MAIN )
		{
			// Full width shared by all tables; row widths are split from it, and a tenth of it
			// (941) is the pixel width asked of the layout bitmap, which is later inserted at ten
			// times its pixel size so it fills the same width.
			int gesamtbreite = 9412; // Breite des Betriebsbereichs
			int docid = BW2RTFExporter.RcgNewDoc();
			// Each call's return code lands in retVal but is not examined, so a failing library
			// call does not stop the export; the calls simply continue in sequence.
			int retVal = BW2RTFExporter.RcgInitSect( docid );

			// Create Bitmap for layout saving
			Size size = SaveLayoutBitmap( filename, project, gesamtbreite/10 );

			// Kopfzeile einfügen Header
			retVal = BW2RTFExporter.RcgBeginHdrFtr( docid, RCG_HDR );
			// Font and colour are set before the row and set again inside each cell, so every cell
			// starts from explicit text settings.
			retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 9, 0, 1 );
			retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
			// Header row: two equal cells of 4706 each; only the bottom border width is 1
			// (argument order LeftWidth, RightWidth, TopWidth, BotWidth), which puts a rule under
			// the header.
			retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 ); // indent, height [unit=1/4 twips], 0=left/1=center/2 just, bool: Row`s a header Row (retry of) , CellMargin
			retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite / 2, 0, 0, 0x00ffffff, 0, 0, 0,1, 0 ); // Width[unit= 1/4 twps=0.11 mm], Valign, shading (dummy), BackColor (we can assume bmFFFFFF=white), LeftWidth, RightWidth, TopWidth, BottomWidth, MergedFlags
			retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite / 2, 0, 0, 0x00ffffff, 0, 0, 0, 1, 0 );
			// Left header cell: program name and version on the first line, then the export date
			// and time in the current culture's short formats.
			retVal = BW2RTFExporter.RcgBeginCellText( docid );
			retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 9, 0, 1 );
			retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
			retVal = BW2RTFExporter.RcgInsertText( docid, FormBeamWare2.PROGRAMMNAMEVERSION + System.Environment.NewLine +
				String.Format( "RTF document, created {0}, {1}", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString() ) );
			retVal = BW2RTFExporter.RcgEndCellText( docid );
			// Right header cell: the project's own file name, right-aligned.
			retVal = BW2RTFExporter.RcgBeginCellText( docid );
			retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 9, 0, 1 );
			retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
			retVal = BW2RTFExporter.RcgParaFlags( docid, RCG_RIGHT );
			retVal = BW2RTFExporter.RcgInsertText( docid, project.Filename );
			retVal = BW2RTFExporter.RcgEndCellText( docid );
			retVal = BW2RTFExporter.RcgEndTableRow( docid );
			retVal = BW2RTFExporter.RcgEndHdrFtr( docid );


			// Fußzeile einfügen Foother
			retVal = BW2RTFExporter.RcgBeginHdrFtr( docid, RCG_FTR );
			retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 9, 0, 1 );
			retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
			// Footer row: a wide cell of 9412 - 1701 = 7711 and a narrow cell of 1701. Both have
			// only the top border set, so a rule sits above the footer.
			retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 ); // indent, height [unit=1/4 twips], 0=left/1=center/2 just, bool: Row`s a header Row (retry of) , CellMargin
			retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - 3 * CM_TWIPS, 0, 0, 0x00ffffff, 0, 0, 1, 0, 0 ); // Width[unit= 1/4 twps=0.11 mm], Valign, shading (dummy), BackColor (we can assume bmFFFFFF=white), LeftWidth, RightWidth, TopWidth, BottomWidth, MergedFlags
			retVal = BW2RTFExporter.RcgNextCellInfo( docid, 3 * CM_TWIPS, 0, 0, 0x00ffffff, 0, 0, 1, 0, 0 );
			// Left footer cell shows the RTF output path passed to this method, not the project
			// file name shown in the header.
			retVal = BW2RTFExporter.RcgBeginCellText( docid );
			retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 9, 0, 1 );
			retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
			retVal = BW2RTFExporter.RcgInsertText( docid, filename );
			retVal = BW2RTFExporter.RcgEndCellText( docid );
			// Right footer cell prints " - n - " around the current page number field,
			// right-aligned.
			retVal = BW2RTFExporter.RcgBeginCellText( docid );
			retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 9, 0, 1 );
			retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
			retVal = BW2RTFExporter.RcgParaFlags( docid, RCG_RIGHT );
			retVal = BW2RTFExporter.RcgInsertText( docid, " - " );
			retVal = BW2RTFExporter.RcgInsertPageField( docid, RCG_PAGE );
			retVal = BW2RTFExporter.RcgInsertText( docid, " - " );
			retVal = BW2RTFExporter.RcgEndCellText( docid );
			retVal = BW2RTFExporter.RcgEndTableRow( docid );
			retVal = BW2RTFExporter.RcgEndHdrFtr( docid );


			// From here on, text goes into the document body. The title is 14 pt, centred, and
			// followed by two blank lines.
			retVal = BW2RTFExporter.RcgBeginSectText( docid );
			retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 14, 0, 1 );
			retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
			retVal = BW2RTFExporter.RcgParaFlags( docid, RCG_CENTER );

			retVal = BW2RTFExporter.RcgInsertText( docid, project.Title + System.Environment.NewLine + System.Environment.NewLine );

			// Width of the shaded label column in the two-column tables; value cells get the rest,
			// 9412 - 2268 = 7144.
			int breiteStichwort = 4 * CM_TWIPS; // 2268 = 4cm

			//---Titelzeile

			retVal = BW2RTFExporter.RcgParaFlags( docid, RCG_LEFT );

			// Every two-column row below follows the same pattern: a label cell with background
			// 14737632 in bold, then a white value cell where the text properties are reset and
			// the font is set to regular.
			retVal = BW2RTFExporter.RcgParaFlags( docid, RCG_LEFT );
			retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
			retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
			retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
			retVal = BW2RTFExporter.RcgBeginCellText( docid );
			retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 11, RCG_BOLD, 1 );
			retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
			retVal = BW2RTFExporter.RcgInsertText( docid, "Title:" );
			retVal = BW2RTFExporter.RcgEndCellText( docid );
			retVal = BW2RTFExporter.RcgBeginCellText( docid );
			retVal = BW2RTFExporter.RcgResetTextProp( docid );
			retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 11, 0, 1 );
			retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
			retVal = BW2RTFExporter.RcgInsertText( docid, project.Title );
			retVal = BW2RTFExporter.RcgEndCellText( docid );
			retVal = BW2RTFExporter.RcgEndTableRow( docid );

			retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
			retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
			retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
			retVal = BW2RTFExporter.RcgBeginCellText( docid );
			retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 11, RCG_BOLD, 1 );
			retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
			retVal = BW2RTFExporter.RcgInsertText( docid, "Author:" );
			retVal = BW2RTFExporter.RcgEndCellText( docid );
			retVal = BW2RTFExporter.RcgBeginCellText( docid );
			retVal = BW2RTFExporter.RcgResetTextProp( docid );
			retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 11, 0, 1 );
			retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
			retVal = BW2RTFExporter.RcgInsertText( docid, project.Author );
			retVal = BW2RTFExporter.RcgEndCellText( docid );
			retVal = BW2RTFExporter.RcgEndTableRow( docid );

			retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
			retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
			retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
			retVal = BW2RTFExporter.RcgBeginCellText( docid );
			retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 11, RCG_BOLD, 1 );
			retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
			retVal = BW2RTFExporter.RcgInsertText( docid, "Notes:" );
			retVal = BW2RTFExporter.RcgEndCellText( docid );
			retVal = BW2RTFExporter.RcgBeginCellText( docid );
			retVal = BW2RTFExporter.RcgResetTextProp( docid );
			retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 11, 0, 1 );
			retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
			// Notes are inserted as they are, so any line breaks in them become separate lines in
			// the cell.
			retVal = BW2RTFExporter.RcgInsertText( docid, project.Notes );
			retVal = BW2RTFExporter.RcgEndCellText( docid );
			retVal = BW2RTFExporter.RcgEndTableRow( docid );

			// "Layout" heading at 14 pt, centred, with the picture that SaveLayoutBitmap has
			// already written inserted directly below it at ten times its pixel size.
			retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 14, 0, 1 );
			retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
			retVal = BW2RTFExporter.RcgParaFlags( docid, RCG_CENTER );
			retVal = BW2RTFExporter.RcgInsertText( docid, System.Environment.NewLine + "Layout" + System.Environment.NewLine + System.Environment.NewLine );
			retVal = BW2RTFExporter.RcgInsertPictFile( docid, filename + ".layout.bmp", 10 * size.Width, 10 * size.Height, 0 );
			retVal = BW2RTFExporter.RcgInsertText( docid, System.Environment.NewLine + System.Environment.NewLine );

			// Overview table of all arrays: the call with index -1 writes the caption row, then
			// there is one data row per array in index order.
			getLineArrayList( docid, gesamtbreite, -1, project );
			for( int layout = 0; layout < project.ArrayCount; layout++ )
			{
				getLineArrayList( docid, gesamtbreite, layout, project );				
			}



			// Detail pages, one per array, each beginning with a page break.
			for( int layout = 0; layout < project.ArrayCount; layout++ )
			{
				RHArray array = project.getArray( layout );

				retVal = BW2RTFExporter.RcgInsertBreak( docid, RCG_BREAK_PAGE );

				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 14, 0, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				retVal = BW2RTFExporter.RcgParaFlags( docid, RCG_CENTER );
				// Page heading, using the array's description together with its type.
				retVal = BW2RTFExporter.RcgInsertText( docid, array.DescriptionWithType + System.Environment.NewLine + System.Environment.NewLine );

				retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgBeginCellText( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, RCG_BOLD, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				retVal = BW2RTFExporter.RcgInsertText( docid, "Comments:" );
				retVal = BW2RTFExporter.RcgEndCellText( docid );
				retVal = BW2RTFExporter.RcgBeginCellText( docid );
				retVal = BW2RTFExporter.RcgParaFlags( docid, RCG_LEFT );
				retVal = BW2RTFExporter.RcgResetTextProp( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, 0, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				retVal = BW2RTFExporter.RcgInsertText( docid, array.Comment );
				retVal = BW2RTFExporter.RcgEndCellText( docid );
				retVal = BW2RTFExporter.RcgEndTableRow( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 14, 0, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				retVal = BW2RTFExporter.RcgParaFlags( docid, RCG_CENTER );
				// The "IC Configuration" heading is centred, and RcgResetParaProp right after it
				// keeps the centring out of the table rows that follow.
				retVal = BW2RTFExporter.RcgInsertText( docid, System.Environment.NewLine + "IC Configuration" + System.Environment.NewLine + System.Environment.NewLine );
				retVal = BW2RTFExporter.RcgResetParaProp( docid );

				retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgBeginCellText( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, RCG_BOLD, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				retVal = BW2RTFExporter.RcgInsertText( docid, "Setup:" );
				retVal = BW2RTFExporter.RcgEndCellText( docid );
				retVal = BW2RTFExporter.RcgBeginCellText( docid );
				retVal = BW2RTFExporter.RcgResetTextProp( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, 0, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				retVal = BW2RTFExporter.RcgInsertText( docid, array.ArrayTypeStr );
				retVal = BW2RTFExporter.RcgEndCellText( docid );
				retVal = BW2RTFExporter.RcgEndTableRow( docid );
				retVal = BW2RTFExporter.RcgResetParaProp( docid );

				retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgBeginCellText( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, RCG_BOLD, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				retVal = BW2RTFExporter.RcgInsertText( docid, "Columns:" );
				retVal = BW2RTFExporter.RcgEndCellText( docid );
				retVal = BW2RTFExporter.RcgBeginCellText( docid );
				retVal = BW2RTFExporter.RcgResetTextProp( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, 0, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				// Columns are listed from the highest position down. For three columns where only
				// cols[1] is null, the text is "Position 3: ICID …, HWID=…", then "Position 2:
				// unassigned", then "Position 1: ICID …", with no newline after the last entry.
				RHColumn[] cols = array.getColumns();
				string columnString = "";
				for( int i = cols.Length - 1; i >= 0; i-- )
				{
					columnString += "Position " + ( i + 1 ) + ": ";
					if( cols[i] != null )
						columnString += "ICID " + cols[i].IdentifierStr + ", HWID=" + cols[i].HardwareID;
					else
						columnString += "unassigned";
					if( i > 0 )
						columnString += System.Environment.NewLine;
				}
				retVal = BW2RTFExporter.RcgInsertText( docid, columnString );
				retVal = BW2RTFExporter.RcgEndCellText( docid );
				retVal = BW2RTFExporter.RcgEndTableRow( docid );
				retVal = BW2RTFExporter.RcgResetParaProp( docid );

				retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgBeginCellText( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, RCG_BOLD, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				retVal = BW2RTFExporter.RcgInsertText( docid, "Number of Beams:" );
				retVal = BW2RTFExporter.RcgEndCellText( docid );
				retVal = BW2RTFExporter.RcgBeginCellText( docid );
				retVal = BW2RTFExporter.RcgResetTextProp( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, 0, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				retVal = BW2RTFExporter.RcgInsertText( docid, array.Lobes.Count.ToString() );
				retVal = BW2RTFExporter.RcgEndCellText( docid );
				retVal = BW2RTFExporter.RcgEndTableRow( docid );
				retVal = BW2RTFExporter.RcgResetParaProp( docid );

				retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgBeginCellText( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, RCG_BOLD, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				retVal = BW2RTFExporter.RcgInsertText( docid, "Position:" );
				retVal = BW2RTFExporter.RcgEndCellText( docid );
				retVal = BW2RTFExporter.RcgBeginCellText( docid );
				retVal = BW2RTFExporter.RcgResetTextProp( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, 0, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				// Lengths pass through SBTools.ConvertLength and are labelled with
				// SBTools.GetUnitOfLength. Angles below are printed without conversion, with a
				// degree sign. Both use two decimals in the current culture.
				String x = String.Format( "{0:F2}", SBTools.ConvertLength( array.X ) );
				String y = String.Format( "{0:F2}", SBTools.ConvertLength( array.Y ) );
				String z = String.Format( "{0:F2}", SBTools.ConvertLength( array.Z ) );

				retVal = BW2RTFExporter.RcgInsertText( docid, "X=" + x + " " + SBTools.GetUnitOfLength() + System.Environment.NewLine
					+ "Y=" + y + " " + SBTools.GetUnitOfLength() + System.Environment.NewLine
					+ "Z=" + z + " " + SBTools.GetUnitOfLength() );
				retVal = BW2RTFExporter.RcgEndCellText( docid );
				retVal = BW2RTFExporter.RcgEndTableRow( docid );

				retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgBeginCellText( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, RCG_BOLD, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				retVal = BW2RTFExporter.RcgInsertText( docid, "Mechanical Angles:" );
				retVal = BW2RTFExporter.RcgEndCellText( docid );
				retVal = BW2RTFExporter.RcgBeginCellText( docid );
				retVal = BW2RTFExporter.RcgResetTextProp( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, 0, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				String h = String.Format( "{0:F2}", array.H );
				String v = String.Format( "{0:F2}", array.V );
				String r = String.Format( "{0:F2}", array.R );
				retVal = BW2RTFExporter.RcgInsertText( docid, "Horizontal=" + h + "°" + System.Environment.NewLine
					+ "Vertical=" + v + "°" + System.Environment.NewLine
					+ "Rotation=" + r + "°" );
				retVal = BW2RTFExporter.RcgEndCellText( docid );
				retVal = BW2RTFExporter.RcgEndTableRow( docid );

				// Single full-width shaded row used as a sub-heading for the first beam's
				// settings.
				retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite, 0, 0, 14737632, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgBeginCellText( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, RCG_BOLD, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				retVal = BW2RTFExporter.RcgInsertText( docid, "Parameters for Beam 1:" );
				retVal = BW2RTFExporter.RcgEndCellText( docid );
				retVal = BW2RTFExporter.RcgEndTableRow( docid );

				retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgBeginCellText( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, RCG_BOLD, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				retVal = BW2RTFExporter.RcgInsertText( docid, "Beam Size:" );
				retVal = BW2RTFExporter.RcgEndCellText( docid );
				retVal = BW2RTFExporter.RcgBeginCellText( docid );
				retVal = BW2RTFExporter.RcgResetTextProp( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, 0, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				// Lobes[0] is read without checking the count, so each exported array needs at
				// least one lobe or the indexer throws before the document is saved.
				retVal = BW2RTFExporter.RcgInsertText( docid, string.Format( "{0}°", array.Lobes[0].LobeSize ) );
				retVal = BW2RTFExporter.RcgEndCellText( docid );
				retVal = BW2RTFExporter.RcgEndTableRow( docid );

				retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
				retVal = BW2RTFExporter.RcgBeginCellText( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, RCG_BOLD, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				retVal = BW2RTFExporter.RcgInsertText( docid, "Center:" );
				retVal = BW2RTFExporter.RcgEndCellText( docid );
				retVal = BW2RTFExporter.RcgBeginCellText( docid );
				retVal = BW2RTFExporter.RcgResetTextProp( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, 0, 1 );
				retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
				// BeamCenter is shown one-based, so a stored 0 prints as 1.
				retVal = BW2RTFExporter.RcgInsertText( docid, string.Format( "{0}", array.Lobes[0].BeamCenter + 1 ) );
				retVal = BW2RTFExporter.RcgEndCellText( docid );
				retVal = BW2RTFExporter.RcgEndTableRow( docid );

				// An angle-controlled beam shows only its steering angle; any other beam shows
				// only its focal point X and Y, converted to the display length unit.
				if( array.Lobes[0].IsAngleControlled )
				{
					retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
					retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
					retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
					retVal = BW2RTFExporter.RcgBeginCellText( docid );
					retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, RCG_BOLD, 1 );
					retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
					retVal = BW2RTFExporter.RcgInsertText( docid, "Steering Angle:" );
					retVal = BW2RTFExporter.RcgEndCellText( docid );
					retVal = BW2RTFExporter.RcgBeginCellText( docid );
					retVal = BW2RTFExporter.RcgResetTextProp( docid );
					retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, 0, 1 );
					retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
					retVal = BW2RTFExporter.RcgInsertText( docid, string.Format( "{0:F2}°", array.Lobes[0].Degrees ) );
					retVal = BW2RTFExporter.RcgEndCellText( docid );
					retVal = BW2RTFExporter.RcgEndTableRow( docid );
				}
				else
				{
					retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
					retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
					retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
					retVal = BW2RTFExporter.RcgBeginCellText( docid );
					retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, RCG_BOLD, 1 );
					retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
					retVal = BW2RTFExporter.RcgInsertText( docid, "Focal Point:" );
					retVal = BW2RTFExporter.RcgEndCellText( docid );
					retVal = BW2RTFExporter.RcgBeginCellText( docid );
					retVal = BW2RTFExporter.RcgResetTextProp( docid );
					retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, 0, 1 );
					retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
					retVal = BW2RTFExporter.RcgInsertText( docid, "X=" + String.Format( "{0:F2}", SBTools.ConvertLength( array.Lobes[0].FocalPointX ) ) + " " + SBTools.GetUnitOfLength() + System.Environment.NewLine
						+ "Y=" + String.Format( "{0:F2}", SBTools.ConvertLength( array.Lobes[0].FocalPointY ) ) + " " + SBTools.GetUnitOfLength() );
					retVal = BW2RTFExporter.RcgEndCellText( docid );
					retVal = BW2RTFExporter.RcgEndTableRow( docid );
				}

				// The remaining beams repeat the block above under "Parameters for Beam n:" with n
				// = lobe + 1, and each also gets a "Relative Level" row in dB. In this method that
				// row is only written for beams from the second onward.
				for( int lobe = 1; lobe < array.Lobes.Count; lobe++ )
				{
					retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
					retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite, 0, 0, 14737632, 0, 0, 0, 0, 0 );
					retVal = BW2RTFExporter.RcgBeginCellText( docid );
					retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, RCG_BOLD, 1 );
					retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
					retVal = BW2RTFExporter.RcgInsertText( docid, "Parameters for Beam " + ( lobe + 1 ) + ":" );
					retVal = BW2RTFExporter.RcgEndCellText( docid );
					retVal = BW2RTFExporter.RcgEndTableRow( docid );

					retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
					retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
					retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
					retVal = BW2RTFExporter.RcgBeginCellText( docid );
					retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, RCG_BOLD, 1 );
					retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
					retVal = BW2RTFExporter.RcgInsertText( docid, "Beam Size:" );
					retVal = BW2RTFExporter.RcgEndCellText( docid );
					retVal = BW2RTFExporter.RcgBeginCellText( docid );
					retVal = BW2RTFExporter.RcgResetTextProp( docid );
					retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, 0, 1 );
					retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
					retVal = BW2RTFExporter.RcgInsertText( docid, string.Format( "{0}°", array.Lobes[lobe].LobeSize ) );
					retVal = BW2RTFExporter.RcgEndCellText( docid );
					retVal = BW2RTFExporter.RcgEndTableRow( docid );

					retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
					retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
					retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
					retVal = BW2RTFExporter.RcgBeginCellText( docid );
					retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, RCG_BOLD, 1 );
					retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
					retVal = BW2RTFExporter.RcgInsertText( docid, "Center:" );
					retVal = BW2RTFExporter.RcgEndCellText( docid );
					retVal = BW2RTFExporter.RcgBeginCellText( docid );
					retVal = BW2RTFExporter.RcgResetTextProp( docid );
					retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, 0, 1 );
					retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
					retVal = BW2RTFExporter.RcgInsertText( docid, string.Format( "{0}", array.Lobes[lobe].BeamCenter + 1 ) );
					retVal = BW2RTFExporter.RcgEndCellText( docid );
					retVal = BW2RTFExporter.RcgEndTableRow( docid );

					if( array.Lobes[lobe].IsAngleControlled )
					{
						retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
						retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
						retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
						retVal = BW2RTFExporter.RcgBeginCellText( docid );
						retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, RCG_BOLD, 1 );
						retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
						retVal = BW2RTFExporter.RcgInsertText( docid, "Steering Angle:" );
						retVal = BW2RTFExporter.RcgEndCellText( docid );
						retVal = BW2RTFExporter.RcgBeginCellText( docid );
						retVal = BW2RTFExporter.RcgResetTextProp( docid );
						retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, 0, 1 );
						retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
						retVal = BW2RTFExporter.RcgInsertText( docid, string.Format( "{0:F2}°", array.Lobes[lobe].Degrees ) );
						retVal = BW2RTFExporter.RcgEndCellText( docid );
						retVal = BW2RTFExporter.RcgEndTableRow( docid );
					}
					else
					{
						retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
						retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
						retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
						retVal = BW2RTFExporter.RcgBeginCellText( docid );
						retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, RCG_BOLD, 1 );
						retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
						retVal = BW2RTFExporter.RcgInsertText( docid, "Focal Point:" );
						retVal = BW2RTFExporter.RcgEndCellText( docid );
						retVal = BW2RTFExporter.RcgBeginCellText( docid );
						retVal = BW2RTFExporter.RcgResetTextProp( docid );
						retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, 0, 1 );
						retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
						retVal = BW2RTFExporter.RcgInsertText( docid, "X=" + String.Format( "{0:F2}", SBTools.ConvertLength( array.Lobes[lobe].FocalPointX ) ) + " " + SBTools.GetUnitOfLength() + System.Environment.NewLine
							+ "Y=" + String.Format( "{0:F2}", SBTools.ConvertLength( array.Lobes[lobe].FocalPointY ) ) + " " + SBTools.GetUnitOfLength() );
						retVal = BW2RTFExporter.RcgEndCellText( docid );
						retVal = BW2RTFExporter.RcgEndTableRow( docid );
					}

					retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
					retVal = BW2RTFExporter.RcgNextCellInfo( docid, breiteStichwort, 0, 0, 14737632, 0, 0, 0, 0, 0 );
					retVal = BW2RTFExporter.RcgNextCellInfo( docid, gesamtbreite - breiteStichwort, 0, 0, 0x00ffffff, 0, 0, 0, 0, 0 );
					retVal = BW2RTFExporter.RcgBeginCellText( docid );
					retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, RCG_BOLD, 1 );
					retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
					retVal = BW2RTFExporter.RcgInsertText( docid, "Relative Level:" );
					retVal = BW2RTFExporter.RcgEndCellText( docid );
					retVal = BW2RTFExporter.RcgBeginCellText( docid );
					retVal = BW2RTFExporter.RcgResetTextProp( docid );
					retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 12, 0, 1 );
					retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
					retVal = BW2RTFExporter.RcgInsertText( docid, string.Format( "{0:F2} dB", array.Lobes[lobe].RelativeLevel ) );
					retVal = BW2RTFExporter.RcgEndCellText( docid );
					retVal = BW2RTFExporter.RcgEndTableRow( docid );
				}
			}

			// The temporary layout bitmap is removed before saving. The empty catch swallows any
			// error, so a file that cannot be deleted does not stop the RTF from being written.
			try
			{
				File.Delete( filename + ".layout.bmp" );
			}
			catch
			{
			}

			// Saving comes before RcgEndDoc, since the handle is no longer used after that call.
			retVal = BW2RTFExporter.RcgSaveFile( docid, filename );
			retVal = BW2RTFExporter.RcgEndDoc( docid );
		}

		/// <summary>
		/// Writes one seven-cell row of the array overview table. When project.getArray(index)
		/// yields null, as expected for the -1 the caller passes first, it writes the bold, centred
		/// caption row with background 14737632. Otherwise it writes the array's data in regular 11
		/// pt on white, numbered index + 1.
		/// </summary>
		public static void getLineArrayList( int docid, int gesamtbreite, int index, RHProject project )
		{
			RHArray array = project.getArray( index );

			int retVal = 0;
			int header = 0xFFFFFF;
			if( array == null )
			{
				retVal = BW2RTFExporter.RcgParaFlags( docid, RCG_CENTER );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 11, RCG_BOLD, 1 );
				header = 14737632;
			}
			else
			{
				// Data rows reset text and paragraph properties first so nothing from the caption
				// row or earlier cells carries over; alignment is then chosen again in each cell.
				retVal = BW2RTFExporter.RcgResetTextProp( docid );
				retVal = BW2RTFExporter.RcgResetParaProp( docid );
				retVal = BW2RTFExporter.RcgTextFont( docid, "Times New Roman", 11, 0, 1 );
			}


			// Fixed column widths of 396, 1701, 850, 850, 1701 and 1701 add up to 7199, so with
			// the caller's 9412 the last column, Comments, gets 2213. A smaller total width would
			// make that last width negative.
			int breite1 = 396;
			int breite3 = 3 * CM_TWIPS;
			int breite4 = 850;
			int breite5 = 850;
			int breite6 = 3 * CM_TWIPS;
			int breite7 = 3 * CM_TWIPS;
			int breite8 = gesamtbreite - breite1 - breite3 - breite4 - breite5 - breite6 - breite7;


			retVal = BW2RTFExporter.RcgBeginTableRow( docid, 0, 0, 0, 0, 0 );
			retVal = BW2RTFExporter.RcgNextCellInfo( docid, breite1, 0, 0, header, 0, 0, 0, 0, 0 );
			retVal = BW2RTFExporter.RcgNextCellInfo( docid, breite3, 0, 0, header, 0, 0, 0, 0, 0 );
			retVal = BW2RTFExporter.RcgNextCellInfo( docid, breite4, 0, 0, header, 0, 0, 0, 0, 0 );
			retVal = BW2RTFExporter.RcgNextCellInfo( docid, breite5, 0, 0, header, 0, 0, 0, 0, 0 );
			retVal = BW2RTFExporter.RcgNextCellInfo( docid, breite6, 0, 0, header, 0, 0, 0, 0, 0 );
			retVal = BW2RTFExporter.RcgNextCellInfo( docid, breite7, 0, 0, header, 0, 0, 0, 0, 0 );
			retVal = BW2RTFExporter.RcgNextCellInfo( docid, breite8, 0, 0, header, 0, 0, 0, 0, 0 );
			retVal = BW2RTFExporter.RcgBeginCellText( docid );
			// Cells must be filled in the order they were declared: number, label, type, beam
			// count, position, mechanical angles, comments.
			retVal = BW2RTFExporter.RcgTextColor( docid, 0, 0 );
			if( array == null )
			{
				retVal = BW2RTFExporter.RcgInsertText( docid, "#" );
			}
			else
			{

				// Row numbers are right-aligned; in data rows the label, position, angles and
				// comments are left-aligned, and type and beam count are centred.
				retVal = BW2RTFExporter.RcgParaFlags( docid, RCG_RIGHT );
				retVal = BW2RTFExporter.RcgInsertText( docid, "" + ( index + 1 ) );
			}
			retVal = BW2RTFExporter.RcgEndCellText( docid );
			retVal = BW2RTFExporter.RcgBeginCellText( docid );
			if( array == null )
			{
				retVal = BW2RTFExporter.RcgInsertText( docid, "Array Label" );
			}
			else
			{
				retVal = BW2RTFExporter.RcgParaFlags( docid, RCG_LEFT );
				retVal = BW2RTFExporter.RcgInsertText( docid, array.Description );
			}
			retVal = BW2RTFExporter.RcgEndCellText( docid );
			retVal = BW2RTFExporter.RcgBeginCellText( docid );
			if( array == null )
			{
				retVal = BW2RTFExporter.RcgInsertText( docid, "Type" );
			}
			else
			{
				retVal = BW2RTFExporter.RcgParaFlags( docid, RCG_CENTER );
				retVal = BW2RTFExporter.RcgInsertText( docid, array.ArrayTypeStr );
			}
			retVal = BW2RTFExporter.RcgEndCellText( docid );
			retVal = BW2RTFExporter.RcgBeginCellText( docid );
			if( array == null )
			{
				retVal = BW2RTFExporter.RcgInsertText( docid, "Beams" );
			}
			else
			{
				retVal = BW2RTFExporter.RcgParaFlags( docid, RCG_CENTER );
				
				retVal = BW2RTFExporter.RcgInsertText( docid, array.Lobes.Count.ToString() );
			}
			retVal = BW2RTFExporter.RcgEndCellText( docid );
			retVal = BW2RTFExporter.RcgBeginCellText( docid );
			if( array == null )
			{
				retVal = BW2RTFExporter.RcgInsertText( docid, "Position" );
			}
			else
			{
				retVal = BW2RTFExporter.RcgParaFlags( docid, RCG_LEFT );
				// Position and angles are written as three short lines each, so they fit the
				// narrow 1701-wide columns.
				retVal = BW2RTFExporter.RcgInsertText( docid, "X=" + String.Format( "{0:F2}", SBTools.ConvertLength( array.X ) ) + " " + SBTools.GetUnitOfLength() + System.Environment.NewLine
					+ "Y=" + String.Format( "{0:F2}", SBTools.ConvertLength( array.Y ) ) + " " + SBTools.GetUnitOfLength() + System.Environment.NewLine
					+ "Z=" + String.Format( "{0:F2}", SBTools.ConvertLength( array.Z ) ) + " " + SBTools.GetUnitOfLength() );
			}
			retVal = BW2RTFExporter.RcgEndCellText( docid );
			retVal = BW2RTFExporter.RcgBeginCellText( docid );
			if( array == null )
			{
				retVal = BW2RTFExporter.RcgInsertText( docid, "Mech. Angles" );
			}
			else
			{
				retVal = BW2RTFExporter.RcgParaFlags( docid, RCG_LEFT );
				retVal = BW2RTFExporter.RcgInsertText( docid, "Hor.=" + String.Format( "{0:F2}", array.H ) + "°" + System.Environment.NewLine
				+ "Vert.=" + String.Format( "{0:F2}", array.V ) + "°" + System.Environment.NewLine
				+ "Rot.=" + String.Format( "{0:F2}", array.R ) + "°" );
			}
			retVal = BW2RTFExporter.RcgEndCellText( docid );
			retVal = BW2RTFExporter.RcgBeginCellText( docid );
			if( array == null )
			{
				retVal = BW2RTFExporter.RcgInsertText( docid, "Comments" );
			}
			else
			{
				retVal = BW2RTFExporter.RcgParaFlags( docid, RCG_LEFT );
				retVal = BW2RTFExporter.RcgInsertText( docid, array.Comment );
			}
			retVal = BW2RTFExporter.RcgEndCellText( docid );
			retVal = BW2RTFExporter.RcgEndTableRow( docid );
		}

		/// <summary>
		/// Renders the project layout with every array drawn on it, saves it as filename +
		/// ".layout.bmp", and returns its pixel size. breite is the requested width; the height
		/// follows the aspect ratio of project.LayoutBitmapBounds.
		/// </summary>
		public static Size SaveLayoutBitmap( String filename, RHProject project, int breite )
		{
			// The two sides are divided as floats. For example, bounds of 200 × 100 give a ratio
			// of 2 and a height of Math.Round(941 / 2.0) = 470, because 470.5 rounds to the even
			// number.
			float bitmapRatio = project.LayoutBitmapBounds.Width / project.LayoutBitmapBounds.Height;
			int hoehe = (int)Math.Round( breite / bitmapRatio );
			// For layouts taller than wide, both sides are scaled down by the ratio so the height
			// ends up at the requested width. With bounds of 100 × 200 (ratio 0.5) the first
			// height is 1882, then it becomes 941 and the width becomes 470.
			if( bitmapRatio < 1 )
			{
				hoehe = (int)Math.Round( hoehe * bitmapRatio );
				breite = (int)Math.Round( breite * bitmapRatio );
			}
			Bitmap bitmap = new Bitmap( breite, hoehe );
			Graphics g = Graphics.FromImage( bitmap );
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			// The stored layout image is stretched to fill the whole new bitmap; arrays are drawn
			// on top of it.
			g.DrawImage( project.LayoutBitmap, 0, 0, bitmap.Width, bitmap.Height );

			// Transformation Reale Koordinaten => Pixelkoordinaten
			PointF[] bitmapBounds = new PointF[3];
			bitmapBounds[0] = new PointF( 0, bitmap.Height ); // untere linke Ecke
			bitmapBounds[1] = new PointF( bitmap.Width, bitmap.Height ); // untere rechte Ecke
			bitmapBounds[2] = new PointF( 0, 0 ); // obere linke Ecke

			System.Drawing.Drawing2D.Matrix mt = new System.Drawing.Drawing2D.Matrix( project.LayoutBitmapBounds, bitmapBounds );

			for( int array = 0 ; array < project.ArrayCount ; array++ ) // Zeichnen der Arrays ins Layout
			{
				RHArray pArray = project.getArray( array );




				// Each array's project coordinates are turned into the pixel where its wedge,
				// marker and number are centred.
				Point layoutPositionPixel = real2pixel( mt, pArray.PosInBitmap );

				// The opening-angle wedge is drawn only when the setting
				// "ShowHorizontalOpeningAngle" returns 1.
				if( 1 == Program.Settings.getValue( "ShowHorizontalOpeningAngle", 1 ) )
				{
					// Blickwinkel anzeigen
					PointF focalpointreal = new PointF( pArray.PosInBitmap.X + pArray.FocusPointInBitmap.X, pArray.PosInBitmap.Y + pArray.FocusPointInBitmap.Y );
					Point focalpoint = real2pixel( mt, focalpointreal ); // Position des Fokuspunkts im Bild

					Point relativeFocalpoint = new Point( focalpoint.X - layoutPositionPixel.X, focalpoint.Y - layoutPositionPixel.Y );

					// The wedge radius is the pixel distance from the array to its focal point,
					// truncated to an int. For an offset of (30, 40) the radius is 50.
					int radius = (int)Math.Sqrt( relativeFocalpoint.X * relativeFocalpoint.X + relativeFocalpoint.Y * relativeFocalpoint.Y );
					// GetAngleRadiant's result is multiplied by 180/π to give degrees, which is
					// the unit GDI+ pie and rotate calls use.
					float focalAngleDegrees = (float)( Geometry2D.GetAngleRadiant( relativeFocalpoint.X, relativeFocalpoint.Y ) * 180.0 / Math.PI );

					// The container saves the current transform, so the translation and rotations
					// below are undone by EndContainer and do not affect the next array.
					GraphicsContainer containerA = g.BeginContainer();
					g.TranslateTransform( layoutPositionPixel.X, layoutPositionPixel.Y );
					// The gradient runs from half-transparent red at the array to fully
					// transparent red at the focal point, so the wedge fades with distance.
					System.Drawing.Brush focalPathBrush = new System.Drawing.Drawing2D.LinearGradientBrush( new Point( 0, 0 ), relativeFocalpoint, System.Drawing.Color.FromArgb( 128, System.Drawing.Color.Red ), System.Drawing.Color.FromArgb( 0, System.Drawing.Color.Red ) );
					// Starting at focal angle + half the opening and sweeping by minus the opening
					// centres the pie on the focal direction. For a focal angle of 30° and an
					// opening of 40°, it spans 50° back to 10°.
					g.FillPie( focalPathBrush, -radius, -radius, 2 * radius, 2 * radius, focalAngleDegrees + 0.5f * pArray.OpeningAngle, -pArray.OpeningAngle );
					// The focal line is drawn once rotated by minus half the opening and once by
					// plus half, giving the two grey edge lines of the wedge.
					g.RotateTransform( -0.5f * pArray.OpeningAngle );
					g.DrawLine( Pens.DarkGray, 0, 0, relativeFocalpoint.X, relativeFocalpoint.Y );
					g.RotateTransform( pArray.OpeningAngle );
					g.DrawLine( Pens.DarkGray, 0, 0, relativeFocalpoint.X, relativeFocalpoint.Y );
					g.EndContainer( containerA );
				}

				// IC-Repräsentation zeichnen
				// Types without slots have no icon.
				if( pArray.LayoutIcon != null )
				{
					// Only the icon's width and height are used: a rectangle of that size in
					// RHProject.ColorOffline with a black outline is centred on the array. Arrays
					// without a LayoutIcon get no rectangle, but they still get their number.
					g.FillRectangle( new SolidBrush( RHProject.ColorOffline ), layoutPositionPixel.X - pArray.LayoutIcon.Width / 2, layoutPositionPixel.Y - pArray.LayoutIcon.Height / 2, pArray.LayoutIcon.Width, pArray.LayoutIcon.Height );
					g.DrawRectangle( Pens.Black, layoutPositionPixel.X - pArray.LayoutIcon.Width / 2, layoutPositionPixel.Y - pArray.LayoutIcon.Height / 2, pArray.LayoutIcon.Width, pArray.LayoutIcon.Height );
				}

				//Label HNummer
				GraphicsContainer containerB = g.BeginContainer();
				// The one-based array number is drawn at the array's pixel position with
				// SB.Commons.StringFormatCenterCenter; its container restores the transform
				// afterwards.
				g.TranslateTransform( layoutPositionPixel.X, layoutPositionPixel.Y );
				g.DrawString( "" + ( array + 1 ), SBTools.SmallFontBold, Brushes.Black, 0f, 0f, SB.Commons.StringFormatCenterCenter );
				g.EndContainer( containerB );
			}

			// The file name is the one that SaveProjectAsRTF inserts and later deletes, so the two
			// must stay in step.
			bitmap.Save( filename + ".layout.bmp", System.Drawing.Imaging.ImageFormat.Bmp );

			return new Size( bitmap.Width, bitmap.Height );
		}

		/// <summary>
		/// Applies a point-mapping matrix to a single point and rounds to the nearest whole pixel.
		/// </summary>
		public static Point real2pixel( System.Drawing.Drawing2D.Matrix transformation, PointF realCoord )
		{
			// TransformPoints works on an array and rewrites it in place, so the point is wrapped
			// in a one-element array and read back from index 0.
			PointF[] transformedCoordinates = { realCoord }; // Transformation für die Punktkoordinaten von Reale Koordinate=>Pixelkoordinaten
			transformation.TransformPoints( transformedCoordinates );
			return new Point( (int)Math.Round( transformedCoordinates[0].X ), (int)Math.Round( transformedCoordinates[0].Y ) );
		}
	}
}
