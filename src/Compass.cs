/*
 * Draws a compass card as a custom Windows Forms control. OnPaint lays out fixed point arrays for
 * the cardinal ticks and letters, turns them about the dial centre by heading degrees through
 * rotatePoints and rotatePoint, and draws them, while the red heading pointer stays fixed and
 * points up. When showcache is set, a blue diamond range pixels from the centre is turned by
 * heading minus bearing, wrapped by fixAngle, and joined to the centre by a line. The public
 * fields heading, bearing, scale, range and showcache are only read at paint time, so a new value
 * appears on the next repaint. A scale of 1 selects a 117-pixel layout and any other value a
 * 234-pixel one.
 */
#region Using
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace BasicGPSOuput
{
	/// <summary>
	/// Callers change the public fields directly; they are plain fields with no setters, so
	/// assigning one does not repaint the control by itself.
	/// </summary>
	public class Compass2 : System.Windows.Forms.Control
	{
        //Require design surface support:
        private System.ComponentModel.IContainer components = null;
        //The current heading of the unit (this is the value to rotate the compass background)
        public int heading = 0;
        //The bearing to the cache (this is the value to rotate the cache pointer against the compass background)
        public int bearing = 0;
        //let's us know whether it is large or small (int to handle different sizes in the future)
        public int scale = 1;
        /// <summary>
        /// Distance in pixels from the dial centre to the tip of the blue diamond before rotation.
        /// With the default 10, the tip sits 10 pixels above the centre and the opposite corner 4
        /// pixels below it in the small layout (14 - 10).
        /// </summary>
        public int range = 10;
        /// <summary>
        /// When false, OnPaint skips the diamond and its line, so bearing and range have no visible
        /// effect.
        /// </summary>
        public bool showcache = false;

        /// <summary>
        /// Drawing tools are created once per control and reused on every paint; Dispose releases
        /// them together with the brush below.
        /// </summary>
        private Pen mypen = new Pen(Color.Black,1f);
        private Pen thickPen = new Pen(Color.Black,2f);
        private Pen BigPen = new Pen(Color.Black,3f);
        private Pen thickRed = new Pen(Color.Red,2f);
        private Pen Redpen = new Pen(Color.Red,1f);
        private SolidBrush redBrush = new SolidBrush(Color.Red);
        private Pen bluePen = new Pen(Color.Blue,2f);

        /// <summary>
        /// Releases the designer container, the pens and the brush only when disposing is true; on
        /// the false path only the base class cleanup runs.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            if( disposing )
            {
                mypen.Dispose();
                thickPen.Dispose();
                BigPen.Dispose();
                thickRed.Dispose();
                Redpen.Dispose();
                redBrush.Dispose();
                bluePen.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Web Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// Field initialisers run before this body, so scale is still 1 here and the control always
        /// starts at 117 by 117. A different scale set afterwards takes effect when OnPaint resizes
        /// the control.
        /// </summary>
        public Compass2()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            if (scale == 1)
            {
                this.Height = 117;
                this.Width = 117;
            }
            else
            {
                this.Height = 234;
                this.Width = 234;
            }
        }		
		
		
		/// <summary>
		/// return fixed coords
		/// </summary>
		/// <param name="fix"></param>
		/// <param name="Origin"></param>
		/// <param name="angleRad"></param>
		/// <returns></returns>
		private Point rotatePoint(Point fix, Point Origin, double angleRad)
		{
			// Moves fix so that Origin becomes (0,0), applies a 2-D rotation by angleRad, and
			// moves it back. With screen y growing downward, a positive angle turns points
			// anticlockwise. Convert.ToInt32 rounds each coordinate to the nearest integer, with
			// midpoints going to the even value. Example: fix (58,3) about (58,58) at 90 degrees
			// has offset (0,-55); X = -55 and Y rounds to 0, giving (3,58), so the top tick moves
			// to the left edge.
			Point translate = new Point();
			Point fixedPoint = new Point();

			//move to origin
			translate = new Point( fix.X - Origin.X, fix.Y - Origin.Y );

			//rotate
			fixedPoint.X = Convert.ToInt32( translate.X*Math.Cos(angleRad) + translate.Y*Math.Sin(angleRad));
			fixedPoint.Y = Convert.ToInt32( translate.Y*Math.Cos(angleRad) - translate.X*Math.Sin(angleRad));

			//move back to other place
			fixedPoint.X = fixedPoint.X + Origin.X;
			fixedPoint.Y = fixedPoint.Y + Origin.Y;

			return fixedPoint;
		}

        /// <summary>
        /// Converts a compass angle in degrees and a distance into an x,y offset from (0,0), not
        /// from any dial centre. Subtracting 90 puts zero at the top of the screen. Angle 0 becomes
        /// 270, where cos is 0 and sin is -1, so range 10 gives (0,-10), straight up. Angle 90
        /// becomes 0 and gives (10,0), to the right.
        /// </summary>
        private Point polarToCartesian(int angle, int range)
        {
            Point retPoint = new Point();


            // For inputs in 0..359 this keeps the adjusted angle in 0..359; for example, 30
            // becomes -60 and then 300.
            angle = angle - 90;//adjust our angle so zero is at the top
            if (angle < 0)
                angle = 360 + angle;

            // Processes pending window messages before the arithmetic, so queued event handlers
            // can run in the middle of the caller.
            Application.DoEvents();

            // 0.0174532925 is pi/180, which converts degrees to radians; each component is rounded
            // to the nearest pixel.
            retPoint.X = Convert.ToInt32(range * System.Math.Cos(angle * 0.0174532925));
            retPoint.Y = Convert.ToInt32(range * System.Math.Sin(angle * 0.0174532925));

            return retPoint;
        }
	

		/// <summary>
		/// Redraws the whole dial on each paint. It clears to BackColor, sizes the control for the
		/// current scale, outlines the client area, and then draws either the small or the large
		/// layout. If any drawing step throws, the exception is caught and shown, and base.OnPaint
		/// is skipped, so Paint event subscribers do not run for that frame.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{

            Graphics dc = e.Graphics;

            // This clear is the only erase, because OnPaintBackground is overridden to do nothing;
            // without it the previous frame would stay under the new one.
            dc.Clear(this.BackColor);

            Rectangle r;

            // Scale 2 and every other value share the 234-pixel size; only 1 gives 117. Every
            // branch assigns r, so it is set before DrawRectangle.
            switch (scale)
            {
                case 1:
                    this.Height = 117;
                    this.Width = 117;
                    // ClientRectangle is read after the resize, so r matches the new size.
                    r = ClientRectangle;
                    //make several integers smaller so that we do not hit the bottom/right border
                    r.Width -= 1;
                    r.Height -= 1;
                    break;
                case 2:
                    this.Height = 234;
                    this.Width = 234;
                    r = ClientRectangle;
                    //make several integers smaller so that we do not hit the bottom/right border
                    r.Width -= 1;
                    r.Height -= 1;
                    break;
                default:
                    this.Height = 234;
                    this.Width = 234;
                    r = ClientRectangle;
                    //make several integers smaller so that we do not hit the bottom/right border
                    r.Width -= 1;
                    r.Height -= 1;
                    break;
            }

            // A GDI+ rectangle outline covers Width+1 by Height+1 pixels, which is why r was
            // shrunk by one. For a 117-pixel control the outline runs from 0 to 116.
            dc.DrawRectangle(mypen, r);
			

			try
			{
                // Same test as the switch above: 1 selects the small layout with centre (58,58),
                // and every other scale selects the large one with centre (116,116). All
                // coordinates below are fixed numbers for these two sizes and do not follow the
                // actual control size.
                if (scale == 1)
                {
                    Point Origin = new Point(58,58);
                    this.Height = 117;
                    this.Width = 117;
                    // Dial ring: a 110-pixel circle inset 2 pixels from the edge.
                    dc.DrawEllipse(thickPen, 2, 2, 110, 110);

                    Point[] northTick, northLetter, nnwTick, wnwTick, swTick;
                    Point[] eastTick, eastLetter, eneTick, nneTick, nwTick;
                    Point[] southTick, southLetter, sseTick, eseTick, neTick;
                    Point[] westTick, westLetter, wswTick, sswTick, seTick;
                    Point[] headingPointer;

                    ///  North point
                    //  |    |    |
                    //  ------------
                    //       |
                    //      STAR
                    northTick = new Point[2];
                    // Points are laid out for heading 0 and then turned by heading degrees about
                    // Origin. With heading 90, the tick (58,3)-(58,11) moves to (3,58)-(11,58).
                    northTick[0] = new Point(58, 3);
                    northTick[1] = new Point(58, 11);

                    northLetter = new Point[4];
                    // The letter is one polyline: from the bottom left up, diagonally down to the
                    // bottom right, and up again.
                    northLetter[0] = new Point(54, 26);
                    northLetter[1] = new Point(54, 13);
                    northLetter[2] = new Point(63, 26);
                    northLetter[3] = new Point(63, 13);

                    // rotatePoints writes the turned points back into the array it is given and
                    // returns that same array, so this assignment keeps the same reference.
                    northTick = rotatePoints(northTick, Origin, Convert.ToDouble(heading));
                    northLetter = rotatePoints(northLetter, Origin, Convert.ToDouble(heading));
                    // Ticks use the 1-pixel pen and letters the 2-pixel pen.
                    dc.DrawLines(mypen, northTick);
                    dc.DrawLines(thickPen, northLetter);

                    // South Point

                    //             |
                    //              ------------
                    //  |    |    |
                    southTick = new Point[2];

                    southTick[0] = new Point(58, 105);
                    southTick[1] = new Point(58, 112);

                    southLetter = new Point[6];
                    // Six points trace the letter from the top right: left, down, right, down, and
                    // left again.
                    southLetter[0] = new Point(61, 92);
                    southLetter[1] = new Point(54, 92);
                    southLetter[2] = new Point(54, 98);
                    southLetter[3] = new Point(61, 98);
                    southLetter[4] = new Point(61, 104);
                    southLetter[5] = new Point(54, 104);

                    // South, west and east repeat the north steps: fixed heading-0 points, turned
                    // by heading, tick drawn thin and letter thick.
                    southTick = rotatePoints(southTick, Origin, Convert.ToDouble(heading));
                    southLetter = rotatePoints(southLetter, Origin, Convert.ToDouble(heading));
                    dc.DrawLines(mypen, southTick);
                    dc.DrawLines(thickPen, southLetter);
                    

                    //West Point

                    //              __
                    //             |  |  _____ STAR
                    //              --  |  
                    //             |
                    //    W-point  |
                    westTick = new Point[2];

                    westTick[0] = new Point(3, 56);
                    westTick[1] = new Point(10, 56);

                    westLetter = new Point[5];
                    westLetter[0] = new Point(11, 51);
                    westLetter[1] = new Point(23, 54);
                    westLetter[2] = new Point(15, 57);
                    westLetter[3] = new Point(23, 61);
                    westLetter[4] = new Point(11, 64);

                    westTick = rotatePoints(westTick, Origin, Convert.ToDouble(heading));
                    westLetter = rotatePoints(westLetter, Origin, Convert.ToDouble(heading));
                    dc.DrawLines(mypen, westTick);
                    dc.DrawLines(thickPen, westLetter);
                    

                    //East Point

                    //   ___
                    //  |   |    |
                    //   ---     |
                    //           |    E-point
                    eastTick = new Point[2];

                    eastTick[0] = new Point(105, 56);
                    eastTick[1] = new Point(112, 56);

                    eastLetter = new Point[7];
                    eastLetter[0] = new Point(102, 60);
                    eastLetter[1] = new Point(102, 51);
                    eastLetter[2] = new Point(96, 51);
                    eastLetter[3] = new Point(96, 58);
                    eastLetter[4] = new Point(96, 51);
                    eastLetter[5] = new Point(91, 51);
                    eastLetter[6] = new Point(91, 60);

                    eastTick = rotatePoints(eastTick, Origin, Convert.ToDouble(heading));
                    eastLetter = rotatePoints(eastLetter, Origin, Convert.ToDouble(heading));
                    dc.DrawLines(mypen, eastTick);
                    dc.DrawLines(thickPen, eastLetter);

                    
                    // The intermediate ticks reuse arrays that have already been drawn.
                    // rotatePoints overwrites northTick in place, so nnwTick, wnwTick and swTick
                    // are that same array turned a further 22.5, 45 and 67.5 degrees. Each
                    // DrawLines must run before the next rotation, or that tick is lost.
                    nnwTick = rotatePoints(northTick, Origin, 22.5);
                    dc.DrawLines(mypen, nnwTick);

                    // Cumulative turn so far: 22.5 + 45 = 67.5 degrees from the north tick.
                    wnwTick = rotatePoints(nnwTick, Origin, 45d);
                    dc.DrawLines(mypen, wnwTick);

                    // Cumulative turn: 22.5 + 45 + 67.5 = 135 degrees from the north tick.
                    swTick = rotatePoints(wnwTick, Origin, 67.5);
                    dc.DrawLines(mypen, swTick);


                    // Same chain from the east tick. Together the four chains and the four
                    // cardinal ticks fill all sixteen positions spaced 22.5 degrees apart; for
                    // example, east plus 135 lands on the 45-degree slot that the north chain
                    // skips.
                    eneTick = rotatePoints(eastTick, Origin, 22.5);
                    dc.DrawLines(mypen, eneTick);

                    nneTick = rotatePoints(eneTick, Origin, 45d);
                    dc.DrawLines(mypen, nneTick);

                    nwTick = rotatePoints(nneTick, Origin, 67.5);
                    dc.DrawLines(mypen, nwTick);


                    sseTick = rotatePoints(southTick, Origin, 22.5);
                    dc.DrawLines(mypen,sseTick);

                    eseTick = rotatePoints(sseTick,Origin,45);
                    dc.DrawLines(mypen,eseTick);

                    neTick = rotatePoints(eseTick,Origin,67.5);
                    dc.DrawLines(mypen,neTick);

                    wswTick = rotatePoints(westTick,Origin,22.5);
                    dc.DrawLines(mypen,wswTick);

                    sswTick = rotatePoints(wswTick, Origin, 45);
                    dc.DrawLines(mypen, sswTick);

                    seTick = rotatePoints(sswTick, Origin, 67.5);
                    dc.DrawLines(mypen, seTick);
                    

                    //round-relative pointer

                    headingPointer = new Point[3];
                    // The pointer triangle and red line are not rotated and always point to the
                    // top of the control while the card turns underneath. With heading 90, the
                    // east tick moves from (105,56) to about (56,11), right under the pointer.
                    headingPointer[0] = new Point(58, 27);
                    headingPointer[1] = new Point(52, 38);
                    headingPointer[2] = new Point(64, 38);
                    

                    //this shows the heading of the device as an offset to the heading
                    dc.DrawLine(thickRed, Origin.X, 80, Origin.X, Origin.Y - 23);
                    dc.FillPolygon(redBrush, headingPointer);
                    // A small ring marks the dial centre; it is drawn after the red line so that
                    // it sits on top.
                    dc.DrawEllipse(thickPen, Origin.X - 3, Origin.Y - 3, 5, 5);


                    //--------------------------------
                    Point[] BearingPoints;
                    int fixedBearing;

                    if (showcache)
                    {
                        // Diamond pointing up with its tip range pixels above the centre. With
                        // range 10 the points are (58,48), (51,55), (58,62), (65,55), and (58,48)
                        // again to close the outline.
                        BearingPoints = new Point[5];
                        BearingPoints[0] = new Point(Origin.X, Origin.Y - range);
                        BearingPoints[1] = new Point(Origin.X - 7, Origin.Y + 7 - range);
                        BearingPoints[2] = new Point(Origin.X, Origin.Y + 14 - range);
                        BearingPoints[3] = new Point(Origin.X + 7, Origin.Y + 7 - range);
                        BearingPoints[4] = new Point(Origin.X, Origin.Y - range);

                        // The diamond turns by heading minus bearing, in the same sense as the
                        // card, so it points at bearing on the turned card. Example: heading 10
                        // and bearing 350 give -340, which fixAngle maps to 20.
                        fixedBearing = fixAngle(heading - bearing);
                        BearingPoints = rotatePoints(BearingPoints, Origin, Convert.ToDouble(fixedBearing));
                        dc.DrawLines(bluePen, BearingPoints);
                        // This pen is created on each paint and released after its single line.
                        using (Pen cachePen = new Pen(Color.Blue, 1f))
                        {
                            // The thin line joins the centre to BearingPoints[2], the corner
                            // opposite the tip.
                            dc.DrawLine(cachePen, Origin.X, Origin.Y, BearingPoints[2].X, BearingPoints[2].Y);
                        }
                    }//end if (showCache)
                }//end if small
                else
                {
                    // Large layout: coordinates are roughly double the small ones around centre
                    // (116,116), with a 220-pixel ring inset 4 pixels.
                    Point Origin = new Point(116,116);
                    this.Height = 234;
                    this.Width = 234;
                    dc.DrawEllipse(thickPen, 4, 4, 220, 220);

                    Point[] northTick, northLetter, nnwTick, wnwTick, swTick;
                    Point[] eastTick, eastLetter, eneTick, nneTick, nwTick;
                    Point[] southTick, southLetter, sseTick, eseTick, neTick;
                    Point[] westTick, westLetter, wswTick, sswTick, seTick;
                    Point[] headingPointer;


                    //N
                    northTick = new Point[2];
                    northTick[0] = new Point(116, 3);
                    northTick[1] = new Point(116, 22);

                    northLetter = new Point[4];
                    northLetter[0] = new Point(108, 52);
                    northLetter[1] = new Point(108, 26);
                    northLetter[2] = new Point(126, 52);
                    northLetter[3] = new Point(126, 26);

                    // As in the small layout, each array is turned in place by heading before it
                    // is drawn.
                    northTick = rotatePoints(northTick, Origin,Convert.ToDouble(heading));
                    northLetter = rotatePoints(northLetter, Origin,Convert.ToDouble(heading));
                    dc.DrawLines(mypen,northTick);
                    dc.DrawLines(thickPen,northLetter);

                    
                    //[S]outh
                    southTick = new Point[2];

                    southTick[0] = new Point(116, 210);
                    southTick[1] = new Point(116, 224);

                    southLetter = new Point[6];
                    southLetter[0] = new Point(122, 184);
                    southLetter[1] = new Point(108, 184);
                    southLetter[2] = new Point(108, 196);
                    southLetter[3] = new Point(122, 196);
                    southLetter[4] = new Point(122, 208);
                    southLetter[5] = new Point(108, 208);
                    southTick = rotatePoints(southTick, Origin,Convert.ToDouble(heading));
                    southLetter = rotatePoints(southLetter, Origin ,Convert.ToDouble(heading));
                    dc.DrawLines(mypen,southTick);
                    dc.DrawLines(thickPen,southLetter);
                    
                    // west
                    westTick = new Point[2];

                    westTick[0] = new Point(6, 112);
                    westTick[1] = new Point(20, 112);

                    westLetter = new Point[5];
                    westLetter[0] = new Point(22, 102);
                    westLetter[1] = new Point(46, 108);
                    westLetter[2] = new Point(30, 114);
                    westLetter[3] = new Point(46, 122);
                    westLetter[4] = new Point(22, 128);
                    
                    westTick = rotatePoints(westTick, Origin,Convert.ToDouble(heading));
                    westLetter = rotatePoints(westLetter, Origin,Convert.ToDouble(heading));
                    dc.DrawLines(mypen,westTick);
                    dc.DrawLines(thickPen,westLetter);
                    

                    // east
                    eastTick = new Point[2];

                    eastTick[0] = new Point(210, 112);
                    eastTick[1] = new Point(224, 112);

                    eastLetter = new Point[7];
                    eastLetter[0] = new Point(204, 120);
                    eastLetter[1] = new Point(204, 102);
                    eastLetter[2] = new Point(192, 102);
                    eastLetter[3] = new Point(192, 116);
                    eastLetter[4] = new Point(192, 102);
                    eastLetter[5] = new Point(182, 102);
                    eastLetter[6] = new Point(182, 120);

                    eastTick = rotatePoints(eastTick, Origin,Convert.ToDouble(heading));
                    eastLetter = rotatePoints(eastLetter, Origin, Convert.ToDouble(heading));
                    dc.DrawLines(mypen,eastTick);
                    dc.DrawLines(thickPen,eastLetter);
                    
                    // Same in-place chains as in the small layout, so each array must be drawn
                    // before it is turned again.
                    nnwTick = rotatePoints(northTick,Origin,22.5);
                    dc.DrawLines(mypen,nnwTick);

                    wnwTick = rotatePoints(nnwTick,Origin,45d);
                    dc.DrawLines(mypen,wnwTick);

                    swTick = rotatePoints(wnwTick,Origin,67.5);
                    dc.DrawLines(mypen,swTick);


                    eneTick = rotatePoints(eastTick, Origin, 22.5);
                    dc.DrawLines(mypen, eneTick);

                    nneTick = rotatePoints(eneTick, Origin, 45d);
                    dc.DrawLines(mypen, nneTick);

                    nwTick = rotatePoints(nneTick, Origin, 67.5);
                    dc.DrawLines(mypen, nwTick);


                    sseTick = rotatePoints(southTick,Origin,22.5);
                    dc.DrawLines(mypen,sseTick);

                    eseTick = rotatePoints(sseTick, Origin,45);
                    dc.DrawLines(mypen,eseTick);

                    neTick = rotatePoints(eseTick,Origin,67.5);
                    dc.DrawLines(mypen,neTick);

                    wswTick = rotatePoints(westTick,Origin,22.5);
                    dc.DrawLines(mypen,wswTick);

                    sswTick = rotatePoints(wswTick, Origin, 45);
                    dc.DrawLines(mypen, sswTick);

                    seTick = rotatePoints(sswTick, Origin, 67.5);
                    dc.DrawLines(mypen, seTick);

                    //round-relative pointer

                    headingPointer = new Point[3];
                    headingPointer[0] = new Point(116, 54);
                    headingPointer[1] = new Point(104, 76);
                    headingPointer[2] = new Point(128, 76);

                    //this shows the heading of the device as an offset to the heading
                    using (Pen headingPen = new Pen(Color.Red, 4f))
                    {
                        // Pointer line from y 160 up to 70 (Origin.Y - 46), drawn with a 4-pixel
                        // pen that is created and released here.
                        dc.DrawLine(headingPen, Origin.X, 160, Origin.X, Origin.Y - 46);
                    }
                    dc.FillPolygon(redBrush, headingPointer);
                    dc.DrawEllipse(thickPen, Origin.X - 6, Origin.Y - 6, 10, 10);

                    //--------------------------------
                    Point[] BearingPoints;
                    int fixedBearing;

                    if (showcache)
                    {
                        BearingPoints = new Point[5];
                        // Twice the small diamond: side corners 14 pixels out and the opposite
                        // corner 28 below the tip. With range 10 the tip is at (116,106) and the
                        // opposite corner at (116,134).
                        BearingPoints[0] = new Point(Origin.X, Origin.Y - range);
                        BearingPoints[1] = new Point(Origin.X - 14, Origin.Y + 14 - range);
                        BearingPoints[2] = new Point(Origin.X, Origin.Y + 28 - range);
                        BearingPoints[3] = new Point(Origin.X + 14, Origin.Y + 14 - range);
                        BearingPoints[4] = new Point(Origin.X, Origin.Y - range);

                        fixedBearing = fixAngle(heading - bearing);
                        BearingPoints = rotatePoints(BearingPoints, Origin, Convert.ToDouble(fixedBearing));
                        dc.DrawLines(bluePen, BearingPoints);
                        using (Pen cachePen = new Pen(Color.Blue, 1f))
                        {
                            dc.DrawLine(cachePen, Origin.X, Origin.Y, BearingPoints[2].X, BearingPoints[2].Y);
                        }
                    }//end if (showCache)

                }//end if big
            

				base.OnPaint(e);
			}
			catch(Exception exp)
			{
				// The exception is shown to the user and not rethrown, so OnPaint returns normally
				// and leaves whatever was drawn before the failure.
				MessageBox.Show("Error in CompassComponent: " + exp.Message.ToString());
			}
		}

        /// <summary>
        /// Left empty so no default background erase runs before OnPaint, which clears to BackColor
        /// itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

		/// <summary>
		/// Converts angle from degrees to radians once, then turns each element of thesePoints
		/// about Origin. The results are written back into the caller's array, and that same array
		/// is returned. On any exception it shows a message box and returns a new empty array
		/// instead.
		/// </summary>
		private Point[] rotatePoints(Point[] thesePoints, Point Origin, double angle)
		{
			Point[] tempPoints;
			Point tempPoint = new Point();

			try
			{
				// 0.0174532925 is pi/180, so 22.5 degrees becomes about 0.3927 radians.
				double angleRad = angle * 0.0174532925; 
			
				tempPoints = new Point[ thesePoints.Length ];
				for(int i=0; i<thesePoints.Length; i++)
				{
					tempPoint = rotatePoint( thesePoints[i], Origin, angleRad );

					// Writing in place is what lets OnPaint chain calls on one array; a caller
					// that still needs the unrotated points must copy them first.
					thesePoints[i] = tempPoint;
				}
				return thesePoints;
			}
			catch(Exception exp)
			{
				tempPoints = new Point[0];
				MessageBox.Show("Error in 'rotatePoints()': " + exp.Message.ToString() );
				return tempPoints;
			}
		}

        /// <summary>
        /// Wraps an angle by at most one turn: values above 359 lose 360 and values below 0 gain
        /// 360. A difference of two angles in 0..359 falls in -359..359, so the result is in
        /// 0..359; for example, -340 gives 20. Inputs outside -360..719 come back still out of
        /// range, such as 725 giving 365.
        /// </summary>
        private int fixAngle(int thisAngle)
        {
            if (thisAngle > 359)
                return thisAngle - 360;
            else if (thisAngle < 0)
                return 360 + thisAngle;
            else
                return thisAngle;
        }
		

	}//end class
}//end namespace
