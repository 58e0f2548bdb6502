/*
 * Builds an RTF report of a line-array project through the native RCG32 library, which this class
 * reaches by P/Invoke. SaveProjectAsRTF gets a document handle from RcgNewDoc and passes that
 * integer to every later call, so the report is one linear run of begin/end pairs: section setup,
 * a header table, a footer table, the body text and tables, and finally save and close. The body
 * lists the array label, comment, setup, beam count, position and mechanical angles, followed by
 * one block of rows per beam. When the mapping-to-RTF setting is on, it also writes the current
 * mapping and combined level view images as bitmap files beside the output, inserts them as
 * pictures, and deletes those files once the document is saved.
 */
using System;
using System.Runtime.InteropServices;

namespace BeamWare1
{
	/// <summary>
	/// Holds no per-document state: the id returned by RcgNewDoc is passed explicitly to each
	/// library call, and all widths are given in twips derived from CM_TWIPS.
	/// </summary>
	public class RTFDLLHelper
	{
		/// <summary>
		/// Twips per centimetre, used for every width handed to the library; for example 3*CM_TWIPS
		/// = 1701 twips for 3 cm.
		/// </summary>
		public const int CM_TWIPS = 567;

		/// <summary>
		/// Flag values for the library's int parameters. The same number recurs across groups (2 is
		/// RCG_RIGHT, RCG_FHDR, RCG_NUMPAGES and RCG_BOLD, among others), so a constant only has
		/// meaning for the parameter it is passed to. In this method that is RcgParaFlags for the
		/// alignments, RcgBeginHdrFtr for RCG_HDR/RCG_FTR, RcgInsertPageField for RCG_PAGE and the
		/// RcgTextFont style for RCG_BOLD.
		/// </summary>
		static int RCG_CENTER = 0x0001;
		static int RCG_RIGHT = 0x0002;
		static int RCG_LEFT = 0x0400;
		static int RCG_BREAK_PAGE = 0x0002;
		static int RCG_HDR = 0x0001;
		static int RCG_FHDR = 0x0002;
		static int RCG_LHDR = 0x0003;
		static int RCG_RHDR = 0x0004;
		static int RCG_FTR = 0x0005;
		static int RCG_FFTR = 0x0006;
		static int RCG_LFTR = 0x0007;
		static int RCG_RFTR = 0x0008;
		static int RCG_PAGE = 0x0001;
		static int RCG_NUMPAGES = 0x0002;
		static int RCG_BOLD = 0x0002;

		/// <summary>
		/// filename is the RTF output path, the prefix for the temporary .mapping.bmp and .llv.bmp
		/// files, and the text printed in the footer. aProject.Array and its LobeParameter must be
		/// set, and Lobes must hold at least one entry and at least LobeCount entries.
		/// aExtendedSideView and MAIN are read only when the mapping setting is on.
		/// </summary>
		public static void SaveProjectAsRTF(string filename, BW1Project aProject, SideView aSideView, ExtendedSideView aExtendedSideView, LineArrayApplication MAIN )
		{
			// 16*567 = 9072, plus 340 gives 9412 twips. Every table row below divides exactly this
			// width among its cells.
			const int textWidth = 16*CM_TWIPS+340; // text width of 16.6 cm
			// doc identifies this document in all later calls, and RcgInitSect runs before any
			// header, footer or section text is added.
			int doc = RcgNewDoc();
			int rc = RcgInitSect(doc);

			// Header row
			rc = RcgBeginHdrFtr(doc, RCG_HDR);
			rc = RcgTextFont(doc, "Times New Roman", 9, 0, 1);
			rc = RcgTextColor(doc, 0, 0);
				// Header is a one-row, two-cell table. Each RcgNextCellInfo call declares one cell
				// (here 9412/2 = 4706 twips each, with BotWidth 1), and the cells are then filled
				// in the same order by the BeginCellText/EndCellText pairs.
				rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
					rc = RcgNextCellInfo(doc, textWidth/2, 0, 0, 16777215, 0, 0, 0, 1, 0);
					rc = RcgNextCellInfo(doc, textWidth/2, 0, 0, 16777215, 0, 0, 0, 1, 0);
					rc = RcgBeginCellText(doc);
						rc = RcgTextFont(doc, "Times New Roman", 9, 0, 1);
						rc = RcgTextColor(doc, 0, 0);
						// Left header cell holds the application title, a line break, and the
						// creation date and time in the current culture's short formats.
						rc = RcgInsertText(doc, LineArrayApplication.MESSAGEBOXTITLE + Environment.NewLine + 
					string.Format("RTF document, created {0}, {1}", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString()));
					rc = RcgEndCellText(doc);
					rc = RcgBeginCellText(doc);
						rc = RcgTextFont(doc, "Times New Roman", 9, 0, 1);
						rc = RcgTextColor(doc, 0, 0);
						// Right header cell shows the array label with right alignment.
						rc = RcgParaFlags(doc, RCG_RIGHT);
						rc = RcgInsertText(doc, aProject.ArrayLabel);
					rc = RcgEndCellText(doc);
				rc = RcgEndTableRow(doc);
			rc = RcgEndHdrFtr(doc);
				
			// Footer row
			rc = RcgBeginHdrFtr(doc, RCG_FTR);
			rc = RcgTextFont(doc, "Times New Roman", 9, 0, 1);
			rc = RcgTextColor(doc, 0, 0);
				rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
					// Footer cells are 9412 - 1701 = 7711 twips for the file path and 1701 twips
					// (3 cm) for the page number. They pass TopWidth 1 where the header cells pass
					// BotWidth 1.
					rc = RcgNextCellInfo(doc, textWidth-3*CM_TWIPS, 0, 0, 16777215, 0, 0, 1, 0, 0);
					rc = RcgNextCellInfo(doc, 3*CM_TWIPS, 0, 0, 16777215, 0, 0, 1, 0, 0);
					rc = RcgBeginCellText(doc);
						rc = RcgTextFont(doc, "Times New Roman", 9, 0, 1);
						rc = RcgTextColor(doc, 0, 0);
						rc = RcgInsertText(doc, filename);
					rc = RcgEndCellText(doc);
					rc = RcgBeginCellText(doc);
						rc = RcgTextFont(doc, "Times New Roman", 9, 0, 1);
						rc = RcgTextColor(doc, 0, 0);
						rc = RcgParaFlags(doc, RCG_RIGHT);
						rc = RcgInsertText(doc, " - ");
						// The page number is inserted as a field between two dashes, so on page 3
						// the cell reads " - 3 - ".
						rc = RcgInsertPageField(doc, RCG_PAGE);
						rc = RcgInsertText(doc, " - ");
					rc = RcgEndCellText(doc);
				rc = RcgEndTableRow(doc);
			rc = RcgEndHdrFtr(doc);

			// Everything from here on goes into the body. The header and footer definitions have
			// both been closed by RcgEndHdrFtr before this point.
			rc = RcgBeginSectText(doc);
			// title
			rc = RcgTextFont(doc, "Times New Roman", 14, 0, 1);
			rc = RcgTextColor(doc, 0, 0);
			rc = RcgParaFlags(doc, RCG_CENTER);
			// Title is centred at 14 pt and followed by two line breaks as spacing.
			rc = RcgInsertText(doc, "Array: " + aProject.ArrayLabel + Environment.NewLine + Environment.NewLine);
			// project comment
			int leftColWidth = 4*CM_TWIPS;
			// Alignment is switched back to left for the two-column tables. The label column is
			// leftColWidth = 2268 twips (4 cm) and the value column is 9412 - 2268 = 7144 twips.
			rc = RcgParaFlags(doc, RCG_LEFT);
			rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
				// Label cells pass a different BackColor from value cells. The same pair of values
				// is used in every label/value row of the body.
				rc = RcgNextCellInfo(doc, leftColWidth, 0, 0, 14737632, 0, 0, 0, 0, 0);
				rc = RcgNextCellInfo(doc, textWidth-leftColWidth, 0, 0, 16777215, 0, 0, 0, 0, 0);
				rc = RcgBeginCellText(doc);
					rc = RcgTextFont(doc, "Times New Roman", 12, RCG_BOLD, 1);
					rc = RcgTextColor(doc, 0, 0);
					rc = RcgInsertText(doc, "Comments:");
				rc = RcgEndCellText(doc);
				rc = RcgBeginCellText(doc);
					// Each value cell calls RcgResetTextProp and then sets style 0, while its
					// label cell set RCG_BOLD.
					rc = RcgResetTextProp(doc);
					rc = RcgTextFont(doc, "Times New Roman", 12, 0, 1);
					rc = RcgTextColor(doc, 0, 0);
					rc = RcgInsertText(doc, aProject.ProjectComment);
				rc = RcgEndCellText(doc);
			rc = RcgEndTableRow(doc);


			rc = RcgTextFont(doc, "Times New Roman", 14, 0, 1);
			rc = RcgTextColor(doc, 0, 0);
			rc = RcgParaFlags(doc, RCG_CENTER);
			rc = RcgInsertText(doc, Environment.NewLine + "IC Configuration" + Environment.NewLine + Environment.NewLine);

			// RcgResetParaProp clears the centred alignment set for the heading above before the
			// next table row starts.
			rc = RcgResetParaProp(doc);
			rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
				rc = RcgNextCellInfo(doc, leftColWidth, 0, 0, 14737632, 0, 0, 0, 0, 0);
				rc = RcgNextCellInfo(doc, textWidth-leftColWidth, 0, 0, 16777215, 0, 0, 0, 0, 0);
				rc = RcgBeginCellText(doc);
					rc = RcgTextFont(doc, "Times New Roman", 12, RCG_BOLD, 1);
					rc = RcgTextColor(doc, 0, 0);
					rc = RcgInsertText(doc, "Setup:");
				rc = RcgEndCellText(doc);
				rc = RcgBeginCellText(doc);
					rc = RcgResetTextProp(doc);
					rc = RcgTextFont(doc, "Times New Roman", 12, 0, 1);
					rc = RcgTextColor(doc, 0, 0);
					// The Setup row shows the label of the array's FixingObject.
					rc = RcgInsertText(doc, aProject.Array.FixingObject.Label);
				rc = RcgEndCellText(doc);
			rc = RcgEndTableRow(doc);

			rc = RcgResetParaProp(doc);
			rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
				rc = RcgNextCellInfo(doc, leftColWidth, 0, 0, 14737632, 0, 0, 0, 0, 0);
				rc = RcgNextCellInfo(doc, textWidth-leftColWidth, 0, 0, 16777215, 0, 0, 0, 0, 0);
				rc = RcgBeginCellText(doc);
					rc = RcgTextFont(doc, "Times New Roman", 12, RCG_BOLD, 1);
					rc = RcgTextColor(doc, 0, 0);
					rc = RcgInsertText(doc, "Number of Beams:");
				rc = RcgEndCellText(doc);
				rc = RcgBeginCellText(doc);
					rc = RcgResetTextProp(doc);
					rc = RcgTextFont(doc, "Times New Roman", 12, 0, 1);
					rc = RcgTextColor(doc, 0, 0);
					// LobeCount is printed here and also bounds the loop over further beams below.
					rc = RcgInsertText(doc, aProject.Array.LobeParameter.LobeCount.ToString());
				rc = RcgEndCellText(doc);
			rc = RcgEndTableRow(doc);

			rc = RcgResetParaProp(doc);
			rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
				rc = RcgNextCellInfo(doc, leftColWidth, 0, 0, 14737632, 0, 0, 0, 0, 0);
				rc = RcgNextCellInfo(doc, textWidth-leftColWidth, 0, 0, 16777215, 0, 0, 0, 0, 0);
				rc = RcgBeginCellText(doc);
					rc = RcgTextFont(doc, "Times New Roman", 12, RCG_BOLD, 1);
					rc = RcgTextColor(doc, 0, 0);
					rc = RcgInsertText(doc, "Position:");
				rc = RcgEndCellText(doc);
				rc = RcgBeginCellText(doc);
					rc = RcgResetTextProp(doc);
					rc = RcgTextFont(doc, "Times New Roman", 12, 0, 1);
					rc = RcgTextColor(doc, 0, 0);
					// Coordinates go through SBTools.ConvertLength and are formatted with two
					// decimals. The suffix comes from SBTools.GetUnitOfLength, so both the numbers
					// and the unit follow SBTools' current length unit.
					string sx = string.Format( "{0:F2}", SBTools.ConvertLength( aProject.Array.RealX ));
					string sy = string.Format( "{0:F2}", SBTools.ConvertLength( aProject.Array.RealY ));
					string sz = string.Format( "{0:F2}", SBTools.ConvertLength( aProject.Array.RealZ ));
					rc = RcgInsertText(doc, "X=" + sx + " " + SBTools.GetUnitOfLength() + Environment.NewLine +
						"Y=" + sy + " " + SBTools.GetUnitOfLength() + Environment.NewLine + 
						"Z=" + sz + " " + SBTools.GetUnitOfLength());
				rc = RcgEndCellText(doc);
			rc = RcgEndTableRow(doc);
			
			rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
				rc = RcgNextCellInfo(doc, leftColWidth, 0, 0, 14737632, 0, 0, 0, 0, 0);
				rc = RcgNextCellInfo(doc, textWidth-leftColWidth, 0, 0, 16777215, 0, 0, 0, 0, 0);
				rc = RcgBeginCellText(doc);
					rc = RcgTextFont(doc, "Times New Roman", 12, RCG_BOLD, 1);
					rc = RcgTextColor(doc, 0, 0);
					rc = RcgInsertText(doc, "Mechanical Angles:");
				rc = RcgEndCellText(doc);
				rc = RcgBeginCellText(doc);
					rc = RcgResetTextProp(doc);
					rc = RcgTextFont(doc, "Times New Roman", 12, 0, 1);
					rc = RcgTextColor(doc, 0, 0);
					// Mechanical angles are printed with two decimals and a degree sign, with no
					// unit conversion.
					string sh, sv, sr;
					(sh = string.Format("{0:F2}", aProject.Array.RealH)).Trim();
					(sv = string.Format("{0:F2}", aProject.Array.RealV)).Trim();
					(sr = string.Format("{0:F2}", aProject.Array.RealR)).Trim();
					rc = RcgInsertText(doc, "Horizontal=" + sh + "°" + Environment.NewLine + 
						"Vertical=" + sv + "°" + Environment.NewLine + 
						"Rotation=" + sr + "°");
				rc = RcgEndCellText(doc);
			rc = RcgEndTableRow(doc);
			
			// beam 1
			rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
				// A single full-width cell (9412 twips) with the label-cell colour serves as the
				// heading of a beam's block.
				rc = RcgNextCellInfo(doc, textWidth, 0, 0, 14737632, 0, 0, 0, 0, 0);
				rc = RcgBeginCellText(doc);
					rc = RcgTextFont(doc, "Times New Roman", 12, RCG_BOLD, 1);
					rc = RcgTextColor(doc, 0, 0);
					rc = RcgInsertText(doc, "Parameters for Beam 1:");
				rc = RcgEndCellText(doc);
			rc = RcgEndTableRow(doc);
			rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
				rc = RcgNextCellInfo(doc, leftColWidth, 0, 0, 14737632, 0, 0, 0, 0, 0);
				rc = RcgNextCellInfo(doc, textWidth-leftColWidth, 0, 0, 16777215, 0, 0, 0, 0, 0);
				rc = RcgBeginCellText(doc);
					rc = RcgTextFont(doc, "Times New Roman", 12, RCG_BOLD, 1);
					rc = RcgTextColor(doc, 0, 0);
					rc = RcgInsertText(doc, "Beam Size:");
				rc = RcgEndCellText(doc);
				rc = RcgBeginCellText(doc);
					rc = RcgResetTextProp(doc);
					rc = RcgTextFont(doc, "Times New Roman", 12, 0, 1);
					rc = RcgTextColor(doc, 0, 0);
					// LobeSize is formatted with "{0}", so it gets its default string form rather
					// than a fixed number of decimals.
					rc = RcgInsertText(doc, string.Format("{0}°", aProject.Array.LobeParameter.Lobes[0].LobeSize));
				rc = RcgEndCellText(doc);
			rc = RcgEndTableRow(doc);
			rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
				rc = RcgNextCellInfo(doc, leftColWidth, 0, 0, 14737632, 0, 0, 0, 0, 0);
				rc = RcgNextCellInfo(doc, textWidth-leftColWidth, 0, 0, 16777215, 0, 0, 0, 0, 0);
				rc = RcgBeginCellText(doc);
					rc = RcgTextFont(doc, "Times New Roman", 12, RCG_BOLD, 1);
					rc = RcgTextColor(doc, 0, 0);
					rc = RcgInsertText(doc, "Center:");
				rc = RcgEndCellText(doc);
				rc = RcgBeginCellText(doc);
					rc = RcgResetTextProp(doc);
					rc = RcgTextFont(doc, "Times New Roman", 12, 0, 1);
					rc = RcgTextColor(doc, 0, 0);
					// BeamCenter is printed plus one, so a stored 0 appears as 1.
					rc = RcgInsertText(doc, string.Format("{0}", aProject.Array.LobeParameter.Lobes[0].BeamCenter+1));
				rc = RcgEndCellText(doc);
			rc = RcgEndTableRow(doc);
			// Each beam gets exactly one of two rows. Angle-controlled beams get Steering Angle
			// (one decimal, degrees). All others get Focal Point, whose X and Y are converted and
			// suffixed like the array position.
			if (aProject.Array.LobeParameter.Lobes[0].IsAngleControlled) {
				rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
					rc = RcgNextCellInfo(doc, leftColWidth, 0, 0, 14737632, 0, 0, 0, 0, 0);
					rc = RcgNextCellInfo(doc, textWidth-leftColWidth, 0, 0, 16777215, 0, 0, 0, 0, 0);
					rc = RcgBeginCellText(doc);
						rc = RcgTextFont(doc, "Times New Roman", 12, RCG_BOLD, 1);
						rc = RcgTextColor(doc, 0, 0);
						rc = RcgInsertText(doc, "Steering Angle:");
					rc = RcgEndCellText(doc);
					rc = RcgBeginCellText(doc);
						rc = RcgResetTextProp(doc);
						rc = RcgTextFont(doc, "Times New Roman", 12, 0, 1);
						rc = RcgTextColor(doc, 0, 0);
						rc = RcgInsertText(doc, string.Format("{0:F1}°", aProject.Array.LobeParameter.Lobes[0].BeamAngle));
					rc = RcgEndCellText(doc);
				rc = RcgEndTableRow(doc);
			} else {
				rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
					rc = RcgNextCellInfo(doc, leftColWidth, 0, 0, 14737632, 0, 0, 0, 0, 0);
					rc = RcgNextCellInfo(doc, textWidth-leftColWidth, 0, 0, 16777215, 0, 0, 0, 0, 0);
					rc = RcgBeginCellText(doc);
						rc = RcgTextFont(doc, "Times New Roman", 12, RCG_BOLD, 1);
						rc = RcgTextColor(doc, 0, 0);
						rc = RcgInsertText(doc, "Focal Point:");
					rc = RcgEndCellText(doc);
					rc = RcgBeginCellText(doc);
						rc = RcgResetTextProp(doc);
						rc = RcgTextFont(doc, "Times New Roman", 12, 0, 1);
						rc = RcgTextColor(doc, 0, 0);
						rc = RcgInsertText(doc, "X=" + string.Format("{0:F2}", SBTools.ConvertLength( aProject.Array.LobeParameter.Lobes[0].FocalPoint.X)) + " " + SBTools.GetUnitOfLength() + Environment.NewLine + 
						"Y=" + string.Format("{0:F2}", SBTools.ConvertLength(aProject.Array.LobeParameter.Lobes[0].FocalPoint.Y)) + " " + SBTools.GetUnitOfLength());
					rc = RcgEndCellText(doc);
				rc = RcgEndTableRow(doc);

			} // end if-else angle controlled

			// further beams
			for (int lobe=1; lobe<aProject.Array.LobeParameter.LobeCount; lobe++) {
				// Beams 2 onward repeat beam 1's rows using index lobe, with the heading numbered
				// lobe+1. With LobeCount 1 this body never runs.
				rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
					rc = RcgNextCellInfo(doc, textWidth, 0, 0, 14737632, 0, 0, 0, 0, 0);
					rc = RcgBeginCellText(doc);
						rc = RcgTextFont(doc, "Times New Roman", 12, RCG_BOLD, 1);
						rc = RcgTextColor(doc, 0, 0);
						rc = RcgInsertText(doc, "Parameters for Beam " + (lobe+1) + ":");
					rc = RcgEndCellText(doc);
				rc = RcgEndTableRow(doc);
				rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
					rc = RcgNextCellInfo(doc, leftColWidth, 0, 0, 14737632, 0, 0, 0, 0, 0);
					rc = RcgNextCellInfo(doc, textWidth-leftColWidth, 0, 0, 16777215, 0, 0, 0, 0, 0);
					rc = RcgBeginCellText(doc);
						rc = RcgTextFont(doc, "Times New Roman", 12, RCG_BOLD, 1);
						rc = RcgTextColor(doc, 0, 0);
						rc = RcgInsertText(doc, "Beam Size:");
					rc = RcgEndCellText(doc);
					rc = RcgBeginCellText(doc);
						rc = RcgResetTextProp(doc);
						rc = RcgTextFont(doc, "Times New Roman", 12, 0, 1);
						rc = RcgTextColor(doc, 0, 0);
						rc = RcgInsertText(doc, string.Format("{0}°", aProject.Array.LobeParameter.Lobes[lobe].LobeSize));
					rc = RcgEndCellText(doc);
				rc = RcgEndTableRow(doc);
				rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
					rc = RcgNextCellInfo(doc, leftColWidth, 0, 0, 14737632, 0, 0, 0, 0, 0);
					rc = RcgNextCellInfo(doc, textWidth-leftColWidth, 0, 0, 16777215, 0, 0, 0, 0, 0);
					rc = RcgBeginCellText(doc);
						rc = RcgTextFont(doc, "Times New Roman", 12, RCG_BOLD, 1);
						rc = RcgTextColor(doc, 0, 0);
						rc = RcgInsertText(doc, "Center:");
					rc = RcgEndCellText(doc);
					rc = RcgBeginCellText(doc);
						rc = RcgResetTextProp(doc);
						rc = RcgTextFont(doc, "Times New Roman", 12, 0, 1);
						rc = RcgTextColor(doc, 0, 0);
						rc = RcgInsertText(doc, string.Format("{0}", aProject.Array.LobeParameter.Lobes[lobe].BeamCenter+1));
					rc = RcgEndCellText(doc);
				rc = RcgEndTableRow(doc);
				if (aProject.Array.LobeParameter.Lobes[lobe].IsAngleControlled) {
					rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
						rc = RcgNextCellInfo(doc, leftColWidth, 0, 0, 14737632, 0, 0, 0, 0, 0);
						rc = RcgNextCellInfo(doc, textWidth-leftColWidth, 0, 0, 16777215, 0, 0, 0, 0, 0);
						rc = RcgBeginCellText(doc);
							rc = RcgTextFont(doc, "Times New Roman", 12, RCG_BOLD, 1);
							rc = RcgTextColor(doc, 0, 0);
							rc = RcgInsertText(doc, "Steering Angle:");
						rc = RcgEndCellText(doc);
						rc = RcgBeginCellText(doc);
							rc = RcgResetTextProp(doc);
							rc = RcgTextFont(doc, "Times New Roman", 12, 0, 1);
							rc = RcgTextColor(doc, 0, 0);
							rc = RcgInsertText(doc, string.Format("{0:F1}°", aProject.Array.LobeParameter.Lobes[lobe].BeamAngle));
						rc = RcgEndCellText(doc);
					rc = RcgEndTableRow(doc);
				} else {
					rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
						rc = RcgNextCellInfo(doc, leftColWidth, 0, 0, 14737632, 0, 0, 0, 0, 0);
						rc = RcgNextCellInfo(doc, textWidth-leftColWidth, 0, 0, 16777215, 0, 0, 0, 0, 0);
						rc = RcgBeginCellText(doc);
						rc = RcgTextFont(doc, "Times New Roman", 12, RCG_BOLD, 1);
						rc = RcgTextColor(doc, 0, 0);
							rc = RcgInsertText(doc, "Focal Point:");
						rc = RcgEndCellText(doc);
						rc = RcgBeginCellText(doc);
							rc = RcgResetTextProp(doc);
							rc = RcgTextFont(doc, "Times New Roman", 12, 0, 1);
							rc = RcgTextColor(doc, 0, 0);
							rc = RcgInsertText(doc, "X=" + string.Format("{0:F2}", SBTools.ConvertLength( aProject.Array.LobeParameter.Lobes[lobe].FocalPoint.X)) + " " + SBTools.GetUnitOfLength() + Environment.NewLine + 
						"Y=" + string.Format("{0:F2}", SBTools.ConvertLength(aProject.Array.LobeParameter.Lobes[lobe].FocalPoint.Y)) + " " + SBTools.GetUnitOfLength());
						rc = RcgEndCellText(doc);
					rc = RcgEndTableRow(doc);

				} // end if-else angle controlled
				// Only beams 2 onward get a Relative Level row, printed with two decimals and a
				// "dB" suffix.
				rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
					rc = RcgNextCellInfo(doc, leftColWidth, 0, 0, 14737632, 0, 0, 0, 0, 0);
					rc = RcgNextCellInfo(doc, textWidth-leftColWidth, 0, 0, 16777215, 0, 0, 0, 0, 0);
					rc = RcgBeginCellText(doc);
						rc = RcgTextFont(doc, "Times New Roman", 12, RCG_BOLD, 1);
						rc = RcgTextColor(doc, 0, 0);
						rc = RcgInsertText(doc, "Relative Level:");
					rc = RcgEndCellText(doc);
					rc = RcgBeginCellText(doc);
						rc = RcgResetTextProp(doc);
						rc = RcgTextFont(doc, "Times New Roman", 12, 0, 1);
						rc = RcgTextColor(doc, 0, 0);
						rc = RcgInsertText(doc, string.Format("{0:F2} dB", aProject.Array.LobeParameter.Lobes[lobe].RelativeLevel));
					rc = RcgEndCellText(doc);
				rc = RcgEndTableRow(doc);
			}

			// MAIN and aExtendedSideView are used only inside this block, which runs when the
			// application setting mappingToRTF is true.
			if ( LineArrayApplication.Settings.mappingToRTF ) {
				System.Drawing.Bitmap mappingImage = MAIN.GetCurrentMappingImage();
				// The images are saved as BMP files named after filename because RcgInsertPictFile
				// takes a file path, not an image object.
				mappingImage.Save(filename + ".mapping.bmp", System.Drawing.Imaging.ImageFormat.Bmp);
				System.Drawing.Bitmap llvImage = MAIN.GetCurrentCombinedLevelViewImage();
				// llvImage may be null. Then no .llv.bmp is written and, further down, no second
				// picture is inserted.
				if (llvImage != null)
					llvImage.Save(filename + ".llv.bmp", System.Drawing.Imaging.ImageFormat.Bmp);
				rc = RcgTextFont(doc, "Times New Roman", 14, 0, 1);
				rc = RcgTextColor(doc, 0, 0);
				rc = RcgParaFlags(doc, RCG_CENTER);
				rc = RcgInsertText(doc, Environment.NewLine + "Mapping Image" + Environment.NewLine + Environment.NewLine);
				rc = RcgParaFlags(doc, RCG_LEFT);
				rc = RcgBeginTableRow(doc, 0, 0, 0, 0, 0);
					rc = RcgNextCellInfo(doc, leftColWidth, 0, 0, 14737632, 0, 0, 0, 0, 0);
					rc = RcgNextCellInfo(doc, textWidth-leftColWidth, 0, 0, 16777215, 0, 0, 0, 0, 0);
					rc = RcgBeginCellText(doc);
						rc = RcgTextFont(doc, "Times New Roman", 12, RCG_BOLD, 1);
						rc = RcgTextColor(doc, 0, 0);
						rc = RcgInsertText(doc, "Mapping:");
					rc = RcgEndCellText(doc);
					rc = RcgBeginCellText(doc);
						rc = RcgResetTextProp(doc);
						rc = RcgTextFont(doc, "Times New Roman", 12, 0, 1);
						rc = RcgTextColor(doc, 0, 0);
						// When mapping is shown, the cell reads LevelModeStr followed by ",
						// A-Weighted" or ", Weighting: Flat". Otherwise it reads "no mapping".
						if (aExtendedSideView.ShowMapping) {
							string sMapping = SBTools.LevelModeStr + ", ";
							sMapping+=(SBTools.AWeighted ? "A-Weighted" : "Weighting: Flat");
							rc = RcgInsertText(doc, sMapping);
						}
						else rc = RcgInsertText(doc, "no mapping");
					rc = RcgEndCellText(doc);
				rc = RcgEndTableRow(doc);
				rc = RcgInsertText(doc, Environment.NewLine + Environment.NewLine);
				rc = RcgParaFlags(doc, RCG_CENTER);
				// Height keeps the bitmap's aspect ratio at full text width. For an 800 x 600
				// image, 600/800 * 9412 = 7059 twips.
				int pictHeight = (int)Math.Round(((float)mappingImage.Height/(float)mappingImage.Width)*textWidth);
				rc = RcgInsertPictFile(doc, filename + ".mapping.bmp", textWidth, pictHeight, 0);
				rc = RcgInsertText(doc, Environment.NewLine);
				if (llvImage != null) {
				// paste LLV
				pictHeight = (int)Math.Round(((float)llvImage.Height/(float)llvImage.Width)*textWidth);
				rc = RcgInsertPictFile(doc, filename + ".llv.bmp", textWidth, pictHeight, 0);
				rc = RcgInsertText(doc, Environment.NewLine);
				}
			} // end mappingToRTF


			// The document is saved to filename before RcgEndDoc closes the handle. The bitmap
			// files are removed only after both calls.
			rc = RcgSaveFile(doc, filename);
			rc = RcgEndDoc(doc);
			// File.Delete does not throw for a missing file, so this line also runs when the
			// mapping setting is off. The .llv.bmp delete below is wrapped in a try whose catch
			// discards any exception.
			System.IO.File.Delete( filename + ".mapping.bmp" );
			try {
				System.IO.File.Delete( filename + ".llv.bmp" );
			} catch {}
		}




		// DLL functions

		// RCG library functions
		[DllImport("RCG32.dll")]
		public static extern int RcgNewDoc();
	
		/// <summary>
		/// Closes the document for docid. The method calls it after RcgSaveFile and uses doc no
		/// further.
		/// </summary>
		[DllImport("RCG32.dll")]
		public static extern int RcgEndDoc(int docid);
	
		[DllImport("RCG32.dll")]
		public static extern int RcgInitSect(int docid);
	
		[DllImport("RCG32.dll")]
		public static extern int RcgSectInfo(int docid, int columns, int colSpace, int newPage, int firstPageNo);
	
		[DllImport("RCG32.dll")]
		public static extern int RcgParaStyleId(int docid, int id);
	
		/// <summary>
		/// Called here with RCG_CENTER, RCG_RIGHT or RCG_LEFT.
		/// </summary>
		[DllImport("RCG32.dll")]
		public static extern int RcgParaFlags(int docid, int flags);
	
		[DllImport("RCG32.dll")]
		public static extern int RcgResetParaProp(int docid);

		[DllImport("RCG32.dll")]
		public static extern int RcgResetTextProp(int docid);
	
		[DllImport("RCG32.dll")]
		public static extern int RcgBeginSectText(int docid);
	
		/// <summary>
		/// The method passes a typeface, a point size (9, 12 or 14), a style of 0 or RCG_BOLD, and
		/// always 1 for setReset.
		/// </summary>
		[DllImport("RCG32.dll")]
		public static extern int RcgTextFont(int docid, string typeface, int pointSize, int style, int setReset);
	
		/// <summary>
		/// Called with 0, 0 right after every RcgTextFont call in the method.
		/// </summary>
		[DllImport("RCG32.dll")]
		public static extern int RcgTextColor(int docid, int curColor, int foreground);

		[DllImport("RCG32.dll")]
		public static extern int RcgInsertText(int docid, string text);

		[DllImport("RCG32.dll")]
		public static extern int RcgSaveFile(int docid, string outFile);

		/// <summary>
		/// width and height are in twips. The method passes textWidth and the aspect-derived
		/// height, with linked 0.
		/// </summary>
		[DllImport("RCG32.dll")]
		public static extern int RcgInsertPictFile(int docid, string file, int width, int height, int linked);

			// headers&footers functions
		[DllImport("RCG32.dll")]
		public static extern int RcgInsertPageField(int docid, int InsertPageNo);

		/// <summary>
		/// Takes RCG_HDR or RCG_FTR here. Each header or footer is closed with RcgEndHdrFtr before
		/// the next begins and before RcgBeginSectText.
		/// </summary>
		[DllImport("RCG32.dll")]
		public static extern int RcgBeginHdrFtr(int docid, int HdrFtrType);

		[DllImport("RCG32.dll")]
		public static extern int RcgEndHdrFtr(int docid);

			// table functions
		[DllImport("RCG32.dll")]
		public static extern int RcgBeginTableRow(int docid, int indent, int heigth, int just, int IsHdr, int CellMargin);

		[DllImport("RCG32.dll")]
		public static extern int RcgBeginCellText(int docid);

		/// <summary>
		/// Called once per cell, before any BeginCellText of that row, with width in twips. The
		/// method only varies width, BackColor, and TopWidth or BotWidth (1 in footer and header),
		/// passing 0 for the rest.
		/// </summary>
		[DllImport("RCG32.dll")]
		public static extern int RcgNextCellInfo(int docid, int width, int valign, int shading, int BackColor, int LeftWidth, int RightWidth, int TopWidth, int BotWidth, int MergeFlags);

		[DllImport("RCG32.dll")]
		public static extern int RcgEndCellText(int docid);

		/// <summary>
		/// Closes the row begun by RcgBeginTableRow, which the method always calls with all
		/// formatting arguments 0.
		/// </summary>
		[DllImport("RCG32.dll")] 
		public static extern	int RcgEndTableRow(int docid);

			// break control
		[DllImport("RCG32.dll")]
		public static extern int RcgInsertBreak(int docid, int BreakType);
 
	}



}
