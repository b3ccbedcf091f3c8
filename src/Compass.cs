#region Using
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace BasicGPSOuput
{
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
        public int range = 10;
        public bool showcache = false;

        private Pen mypen = new Pen(Color.Black,1f);
        private Pen thickPen = new Pen(Color.Black,2f);
        private Pen BigPen = new Pen(Color.Black,3f);
        private Pen thickRed = new Pen(Color.Red,2f);
        private Pen Redpen = new Pen(Color.Red,1f);
        private SolidBrush redBrush = new SolidBrush(Color.Red);
        private Pen bluePen = new Pen(Color.Blue,2f);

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

        private Point polarToCartesian(int angle, int range)
        {
            Point retPoint = new Point();


            angle = angle - 90;//adjust our angle so zero is at the top
            if (angle < 0)
                angle = 360 + angle;

            Application.DoEvents();

            retPoint.X = Convert.ToInt32(range * System.Math.Cos(angle * 0.0174532925));
            retPoint.Y = Convert.ToInt32(range * System.Math.Sin(angle * 0.0174532925));

            return retPoint;
        }
	

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{

            Graphics dc = e.Graphics;

            dc.Clear(this.BackColor);

            Rectangle r;

            switch (scale)
            {
                case 1:
                    this.Height = 117;
                    this.Width = 117;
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

            dc.DrawRectangle(mypen, r);
			

			try
			{
                if (scale == 1)
                {
                    Point Origin = new Point(58,58);
                    this.Height = 117;
                    this.Width = 117;
                    dc.DrawEllipse(thickPen, 2, 2, 110, 110);

                    Point[] topLeft9;
                    Point[] topRightN, topLeftN, topRight9;
                    Point[] botLeftS, botRightS, botRight9, botLeft9;
                    Point[] leftRight3, leftLeftW, leftRight6, leftLeft9;
                    Point[] rightRightE, rightLeftW, rightRight6, rightLeft3, rightRight9;
                    Point[] testPoints;

                    ///  North point
                    //  |    |    |
                    //  ------------
                    //       |
                    //      STAR
                    topRightN = new Point[2];
                    topRightN[0] = new Point(58, 3);
                    topRightN[1] = new Point(58, 11);

                    topLeftN = new Point[4];
                    topLeftN[0] = new Point(54, 26);
                    topLeftN[1] = new Point(54, 13);
                    topLeftN[2] = new Point(63, 26);
                    topLeftN[3] = new Point(63, 13);

                    topRightN = rotatePoints(topRightN, Origin, Convert.ToDouble(heading));
                    topLeftN = rotatePoints(topLeftN, Origin, Convert.ToDouble(heading));
                    dc.DrawLines(mypen, topRightN);
                    dc.DrawLines(thickPen, topLeftN);

                    // South Point

                    //             |
                    //              ------------
                    //  |    |    |
                    botRightS = new Point[2];

                    botRightS[0] = new Point(58, 105);
                    botRightS[1] = new Point(58, 112);

                    botLeftS = new Point[6];
                    botLeftS[0] = new Point(61, 92);
                    botLeftS[1] = new Point(54, 92);
                    botLeftS[2] = new Point(54, 98);
                    botLeftS[3] = new Point(61, 98);
                    botLeftS[4] = new Point(61, 104);
                    botLeftS[5] = new Point(54, 104);

                    botRightS = rotatePoints(botRightS, Origin, Convert.ToDouble(heading));
                    botLeftS = rotatePoints(botLeftS, Origin, Convert.ToDouble(heading));
                    dc.DrawLines(mypen, botRightS);
                    dc.DrawLines(thickPen, botLeftS);
                    

                    //West Point

                    //              __
                    //             |  |  _____ STAR
                    //              --  |  
                    //             |
                    //    W-point  |
                    leftRight3 = new Point[2];

                    leftRight3[0] = new Point(3, 56);
                    leftRight3[1] = new Point(10, 56);

                    leftLeft9 = new Point[5];
                    leftLeft9[0] = new Point(11, 51);
                    leftLeft9[1] = new Point(23, 54);
                    leftLeft9[2] = new Point(15, 57);
                    leftLeft9[3] = new Point(23, 61);
                    leftLeft9[4] = new Point(11, 64);

                    leftRight3 = rotatePoints(leftRight3, Origin, Convert.ToDouble(heading));
                    leftLeft9 = rotatePoints(leftLeft9, Origin, Convert.ToDouble(heading));
                    dc.DrawLines(mypen, leftRight3);
                    dc.DrawLines(thickPen, leftLeft9);
                    

                    //East Point

                    //   ___
                    //  |   |    |
                    //   ---     |
                    //           |    E-point
                    rightRightE = new Point[2];

                    rightRightE[0] = new Point(105, 56);
                    rightRightE[1] = new Point(112, 56);

                    rightLeft3 = new Point[7];
                    rightLeft3[0] = new Point(102, 60);
                    rightLeft3[1] = new Point(102, 51);
                    rightLeft3[2] = new Point(96, 51);
                    rightLeft3[3] = new Point(96, 58);
                    rightLeft3[4] = new Point(96, 51);
                    rightLeft3[5] = new Point(91, 51);
                    rightLeft3[6] = new Point(91, 60);

                    rightRightE = rotatePoints(rightRightE, Origin, Convert.ToDouble(heading));
                    rightLeft3 = rotatePoints(rightLeft3, Origin, Convert.ToDouble(heading));
                    dc.DrawLines(mypen, rightRightE);
                    dc.DrawLines(thickPen, rightLeft3);

                    
                    topRight9 = rotatePoints(topRightN, Origin, 22.5);
                    dc.DrawLines(mypen, topRight9);

                    topLeft9 = rotatePoints(topRightN, Origin, 45d);
                    dc.DrawLines(mypen, topLeft9);

                    topLeftN = rotatePoints(topRightN, Origin, 67.5);
                    dc.DrawLines(mypen, topLeftN);


                    rightLeftW = rotatePoints(rightRightE, Origin, 22.5);
                    dc.DrawLines(mypen, rightLeftW);

                    rightRightE = rotatePoints(rightRightE, Origin, 45d);
                    dc.DrawLines(mypen, rightRightE);

                    rightRight9 = rotatePoints(rightRightE, Origin, 67.5);
                    dc.DrawLines(mypen, rightRight9);


                    botRight9 = rotatePoints(botRightS, Origin, 22.5);
                    dc.DrawLines(mypen,botRight9);

                    botRightS = rotatePoints(botRightS,Origin,45);
                    dc.DrawLines(mypen,botRightS);

                    botLeft9 = rotatePoints(botRightS,Origin,67.5);
                    dc.DrawLines(mypen,botLeft9);

                    leftRight6 = rotatePoints(leftRight3,Origin,22.5);
                    dc.DrawLines(mypen,leftRight6);

                    leftLeftW = rotatePoints(leftRight3, Origin, 45);
                    dc.DrawLines(mypen, leftLeftW);

                    rightRight6 = rotatePoints(leftRight3, Origin, 67.5);
                    dc.DrawLines(mypen, rightRight6);
                    

                    //round-relative pointer

                    testPoints = new Point[3];
                    testPoints[0] = new Point(58, 27);
                    testPoints[1] = new Point(52, 38);
                    testPoints[2] = new Point(64, 38);
                    

                    //this shows the heading of the device as an offset to the heading
                    dc.DrawLine(thickRed, Origin.X, 80, Origin.X, Origin.Y - 23);
                    dc.FillPolygon(redBrush, testPoints);
                    dc.DrawEllipse(thickPen, Origin.X - 3, Origin.Y - 3, 5, 5);


                    //--------------------------------
                    Point[] BearingPoints;
                    int fixedBearing;

                    if (showcache)
                    {
                        BearingPoints = new Point[5];
                        BearingPoints[0] = new Point(Origin.X, Origin.Y - range);
                        BearingPoints[1] = new Point(Origin.X - 7, Origin.Y + 7 - range);
                        BearingPoints[2] = new Point(Origin.X, Origin.Y + 14 - range);
                        BearingPoints[3] = new Point(Origin.X + 7, Origin.Y + 7 - range);
                        BearingPoints[4] = new Point(Origin.X, Origin.Y - range);

                        fixedBearing = fixAngle(heading - bearing);
                        BearingPoints = rotatePoints(BearingPoints, Origin, Convert.ToDouble(fixedBearing));
                        dc.DrawLines(bluePen, BearingPoints);
                        using (Pen cachePen = new Pen(Color.Blue, 1f))
                        {
                            dc.DrawLine(cachePen, Origin.X, Origin.Y, BearingPoints[2].X, BearingPoints[2].Y);
                        }
                    }//end if (showCache)
                }//end if small
                else
                {
                    Point Origin = new Point(116,116);
                    this.Height = 234;
                    this.Width = 234;
                    dc.DrawEllipse(thickPen, 4, 4, 220, 220);

                    Point[] topLeft9;
                    Point[] topRightN,topLeftN,topRight9;
                    Point[] botLeftS,botRightS,botRight9,botLeft9;
                    Point[] leftRight3,leftLeftW,leftRight6,leftLeft9;
                    Point[] rightRightE, rightLeftW, rightRight6, rightLeft3, rightRight9;
                    Point[] testPoints;


                    //N
                    topRightN = new Point[2];
                    topRightN[0] = new Point(116, 3);
                    topRightN[1] = new Point(116, 22);

                    topLeftN = new Point[4];
                    topLeftN[0] = new Point(108, 52);
                    topLeftN[1] = new Point(108, 26);
                    topLeftN[2] = new Point(126, 52);
                    topLeftN[3] = new Point(126, 26);

                    topRightN = rotatePoints(topRightN, Origin,Convert.ToDouble(heading));
                    topLeftN = rotatePoints(topLeftN, Origin,Convert.ToDouble(heading));
                    dc.DrawLines(mypen,topRightN);
                    dc.DrawLines(thickPen,topLeftN);

                    
                    //[S]outh
                    botRightS = new Point[2];

                    botRightS[0] = new Point(116, 210);
                    botRightS[1] = new Point(116, 224);

                    botLeftS = new Point[6];
                    botLeftS[0] = new Point(122, 184);
                    botLeftS[1] = new Point(108, 184);
                    botLeftS[2] = new Point(108, 196);
                    botLeftS[3] = new Point(122, 196);
                    botLeftS[4] = new Point(122, 208);
                    botLeftS[5] = new Point(108, 208);
                    botRightS = rotatePoints(botRightS, Origin,Convert.ToDouble(heading));
                    botLeftS = rotatePoints(botLeftS, Origin ,Convert.ToDouble(heading));
                    dc.DrawLines(mypen,botRightS);
                    dc.DrawLines(thickPen,botLeftS);
                    
                    // west
                    leftRight3 = new Point[2];

                    leftRight3[0] = new Point(6, 112);
                    leftRight3[1] = new Point(20, 112);

                    leftLeft9 = new Point[5];
                    leftLeft9[0] = new Point(22, 102);
                    leftLeft9[1] = new Point(46, 108);
                    leftLeft9[2] = new Point(30, 114);
                    leftLeft9[3] = new Point(46, 122);
                    leftLeft9[4] = new Point(22, 128);
                    
                    leftRight3 = rotatePoints(leftRight3, Origin,Convert.ToDouble(heading));
                    leftLeft9 = rotatePoints(leftLeft9, Origin,Convert.ToDouble(heading));
                    dc.DrawLines(mypen,leftRight3);
                    dc.DrawLines(thickPen,leftLeft9);
                    

                    // east
                    rightRightE = new Point[2];

                    rightRightE[0] = new Point(210, 112);
                    rightRightE[1] = new Point(224, 112);

                    rightLeft3 = new Point[7];
                    rightLeft3[0] = new Point(204, 120);
                    rightLeft3[1] = new Point(204, 102);
                    rightLeft3[2] = new Point(192, 102);
                    rightLeft3[3] = new Point(192, 116);
                    rightLeft3[4] = new Point(192, 102);
                    rightLeft3[5] = new Point(182, 102);
                    rightLeft3[6] = new Point(182, 120);

                    rightRightE = rotatePoints(rightRightE, Origin,Convert.ToDouble(heading));
                    rightLeft3 = rotatePoints(rightLeft3, Origin, Convert.ToDouble(heading));
                    dc.DrawLines(mypen,rightRightE);
                    dc.DrawLines(thickPen,rightLeft3);
                    
                    topRight9 = rotatePoints(topRightN,Origin,22.5);
                    dc.DrawLines(mypen,topRight9);

                    topLeft9 = rotatePoints(topRightN,Origin,45d);
                    dc.DrawLines(mypen,topLeft9);

                    topLeftN = rotatePoints(topRightN,Origin,67.5);
                    dc.DrawLines(mypen,topLeftN);


                    rightLeftW = rotatePoints(rightRightE, Origin, 22.5);
                    dc.DrawLines(mypen, rightLeftW);

                    rightRightE = rotatePoints(rightRightE, Origin, 45d);
                    dc.DrawLines(mypen, rightRightE);

                    rightRight9 = rotatePoints(rightRightE, Origin, 67.5);
                    dc.DrawLines(mypen, rightRight9);


                    botRight9 = rotatePoints(botRightS,Origin,22.5);
                    dc.DrawLines(mypen,botRight9);

                    botRightS = rotatePoints(botRightS, Origin,45);
                    dc.DrawLines(mypen,botRightS);

                    botLeft9 = rotatePoints(botRightS,Origin,67.5);
                    dc.DrawLines(mypen,botLeft9);

                    leftRight6 = rotatePoints(leftRight3,Origin,22.5);
                    dc.DrawLines(mypen,leftRight6);

                    leftLeftW = rotatePoints(leftRight3, Origin, 45);
                    dc.DrawLines(mypen, leftLeftW);

                    rightRight6 = rotatePoints(leftRight3, Origin, 67.5);
                    dc.DrawLines(mypen, rightRight6);

                    //round-relative pointer

                    testPoints = new Point[3];
                    testPoints[0] = new Point(116, 54);
                    testPoints[1] = new Point(104, 76);
                    testPoints[2] = new Point(128, 76);

                    //this shows the heading of the device as an offset to the heading
                    using (Pen headingPen = new Pen(Color.Red, 4f))
                    {
                        dc.DrawLine(headingPen, Origin.X, 160, Origin.X, Origin.Y - 46);
                    }
                    dc.FillPolygon(redBrush, testPoints);
                    dc.DrawEllipse(thickPen, Origin.X - 6, Origin.Y - 6, 10, 10);

                    //--------------------------------
                    Point[] BearingPoints;
                    int fixedBearing;

                    if (showcache)
                    {
                        BearingPoints = new Point[5];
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
				MessageBox.Show("Error in CompassComponent: " + exp.Message.ToString());
			}
		}

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

		private Point[] rotatePoints(Point[] thesePoints, Point Origin, double angle)
		{
			Point[] tempPoints;
			Point tempPoint = new Point();

			try
			{
				double angleRad = angle * 0.0174532925; 
			
				tempPoints = new Point[ thesePoints.Length ];
				for(int i=0; i<thesePoints.Length; i++)
				{
					tempPoint = rotatePoint( thesePoints[i], Origin, angleRad );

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
