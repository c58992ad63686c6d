/*
 * Shows a rotator dial and turns it into a position picker. A click inside a ring around the
 * centre becomes an angle in degrees, raised through NewPositionRequested, and mouse movement
 * shows that angle in a tooltip. The host shows the current position by setting DisplayPosition,
 * which stores a line from the centre and repaints; the Paint handler draws that line only while
 * DisplayLine is true. Angles count counterclockwise from north. DisplayReverse swaps the dial
 * image and mirrors angles across the north-south axis, both when reading clicks and when drawing
 * the line.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Jalrobex
{
    public class RotatorGraphic : UserControl
    {
        private bool displayLine;
        private bool reverse;
        /// <summary>
        /// Remembers the last pointer position, so the tooltip is shown again only after the
        /// pointer moves.
        /// </summary>
        private MouseEventArgs lastMouseEvent;

        /// <summary>
        /// One pen serves every paint.
        /// </summary>
        private readonly Pen thePen = new Pen(Color.OrangeRed, 3);
        private Line currentLine = new Line();

        public RotatorGraphic()
        {
            InitializeComponent();
            rotatorPicBox.Paint += rotatorPicBox_Paint;
            rotatorPicBox.Click += rotatorPicBox_Click;
        }

        public bool DisplayLine
        {
            // No repaint happens here; the change appears at the next paint.
            set { displayLine = value; }
        }

        public bool DisplayReverse
        {
            // reverse is read when a click is converted and when DisplayPosition builds the line,
            // but the stored line is not rebuilt here. Set DisplayReverse before DisplayPosition
            // for the line to be mirrored.
            set { rotatorPicBox.Image = (value) ? Properties.Resources.Rotator_REV : Properties.Resources.Rotator_FWD; reverse = value; Refresh();}
        }

        public float DisplayPosition
        {
            // The line is built from the control size at this moment, and keeps those points until
            // the next set.
            set { currentLine = getLineFromAngle(value); Refresh(); }
        }

        public event EventHandler NewPositionRequested;

        private void rotatorPicBox_Click(object sender, EventArgs e)
        {
            MouseEventArgs mouseEvent = e as MouseEventArgs;
            float ptAngle = getAngleFromClickPt(mouseEvent);

            if (ptAngle >= 0)
            {
                // The angle travels boxed as the sender, so handlers must cast sender to float.
                // Clicks outside the ring yield -1 and raise nothing.
                NewPositionRequested?.Invoke(ptAngle, EventArgs.Empty);
            }
        }

        private float getAngleFromClickPt(MouseEventArgs ClickedPt)
        {
            Single xcen = (Single)Width / 2;
            Single ycen = (Single)Height / 2;
            Single xpt = ClickedPt.X;
            Single ypt = ClickedPt.Y;
            Single xpos = xpt - xcen;
            Single ypos = ypt - ycen;
            Single radius = (float)Math.Sqrt((Math.Abs(xpos) * Math.Abs(xpos)) + (Math.Abs(ypos) * Math.Abs(ypos)));

            // Only radii from 0.45 to 0.76 of half the height are accepted. For a height of 278,
            // ycen is 139, so clicks between about 62.6 and 105.6 pixels from the centre count.
            Single angle = 0;
            // Apply a bit of "zero" slop to the circle edges to make the "angle" easier to select.
            if (((radius / ycen) <= 0.76) && ((radius / ycen) >= 0.45))
            {
                // Screen y grows downward, so this gives 270 minus atan2's angle. Straight up
                // gives 360, left 90, below 180 and right 270, and the wrap keeps results in the
                // range (0, 360]. For example, just left of the top gives 361, which wraps to 1.
                angle = (float)-(Math.Atan2(ypos, xpos) * (180.0 / Math.PI) - 180);
                angle += 90;
                if (angle > 360)
                    angle -= 360;

                if (reverse)
                {
                    // Both branches amount to 360 minus the angle, swapping east and west so that
                    // 90 becomes 270. 180 is unchanged, and 360 (straight up) becomes 0.
                    if (angle != 0)
                    {
                        if (angle < 180)
                            angle = 180 + (180 - angle);
                        else if(angle > 180)
                            angle = 180 - (angle - 180);
                    }
                }
            }
            else
            {
                return -1;
            }

            return (angle);
        }

        private void rotatorPicBox_Paint(object sender, PaintEventArgs e)
        {
            if (displayLine)
                e.Graphics.DrawLine(thePen, currentLine.CenterPt, currentLine.EndPt);
        }

        private Line getLineFromAngle(float requestedAngle)
        {
            Single xCenter = (Single)Width / 2;
            Single yCenter = (Single)Height / 2;

            // All calculations are done with the 0 degree point refered to as due north
            // and angles measured counterclockwise.
            // However we go behind all that if the rotator is in the "reverse" state.
            // We basically do the same thing, but swap the north and south "direction" markers.

            Single xPoint = 0;
            // The stick starts pointing straight up, at 0.72 of half the height, which lies inside
            // the clickable ring.
            Single yPoint = -(yCenter * 0.72f);
            Single angle;
            
            if (reverse)
            {
                // adj value by 180 degrees for reverse paramater
                if (requestedAngle != 0)
                {
                    if (requestedAngle < 180)
                        angle = 180 + (180 - requestedAngle);
                    else if (requestedAngle > 180)
                        angle = 180 - (requestedAngle - 180);
                    else
                        angle = requestedAngle;
                }
                else
                {
                    angle = requestedAngle;
                }
            }
            else
                angle = requestedAngle;

            // convert degrees to radians for the trigonometric functions
            Single radAngle = (float)(angle * (Math.PI / 180));

            // calculate the points at the appropriate angle for the "stick".
            Single newXPoint = (float)((xPoint * Math.Cos(radAngle)) + (yPoint * Math.Sin(radAngle)));
            // Rotates (0, yPoint) by the angle. With yPoint negative, 90 degrees puts the end left
            // of centre and 180 below it, matching the click mapping.
            Single newYPoint = (float)((-xPoint * Math.Sin(radAngle)) + (yPoint * Math.Cos(radAngle)));

            // Coordinates are truncated to whole pixels when the points are built.
            return (new Line() { CenterPt = new Point((int)xCenter - 1, (int)yCenter), EndPt = new Point((int)(newXPoint + xCenter - 1), (int)(newYPoint + yCenter)) });
        }

        private void rotatorPicBox_MouseMove(object sender, MouseEventArgs e)
        {             
            float ptAngle = getAngleFromClickPt(e);
            // MouseMove can repeat at the same location. The check shows the tooltip again only at
            // a new position, and the position is recorded even outside the ring.
            if ((lastMouseEvent == null) || (lastMouseEvent.Location != e.Location))
            {
                // "000.0" pads to three whole digits, so 7.5 shows as "007.5". The tooltip sits 20
                // pixels left of and 30 above the centre for 5000 ms.
                if (ptAngle >= 0)
                    RotatorPos.Show(ptAngle.ToString("000.0"), this, this.Width / 2 - 20, this.Height / 2 - 30, 5000);
                lastMouseEvent = e;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private PictureBox rotatorPicBox;
        private ToolTip RotatorPos;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            rotatorPicBox = new System.Windows.Forms.PictureBox();
            RotatorPos = new System.Windows.Forms.ToolTip(components);
            ((System.ComponentModel.ISupportInitialize)(rotatorPicBox)).BeginInit();
            SuspendLayout();
            // 
            // rotatorPicBox
            // 
            rotatorPicBox.Dock = System.Windows.Forms.DockStyle.Fill;
            rotatorPicBox.Image = Properties.Resources.Rotator_FWD;
            rotatorPicBox.Location = new System.Drawing.Point(0, 0);
            rotatorPicBox.Name = "rotatorPicBox";
            rotatorPicBox.Size = new System.Drawing.Size(278, 278);
            rotatorPicBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            rotatorPicBox.TabIndex = 0;
            rotatorPicBox.TabStop = false;
            rotatorPicBox.MouseMove += rotatorPicBox_MouseMove;
            // 
            // RotatorGraphic
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(rotatorPicBox);
            Name = "RotatorGraphic";
            Size = new System.Drawing.Size(278, 278);
            ((System.ComponentModel.ISupportInitialize)(rotatorPicBox)).EndInit();
            ResumeLayout(false);

        }

        #endregion
    }
    
    /// <summary>
    /// Holds the drawn stick's two ends, the centre and the tip, in pixel coordinates.
    /// </summary>
    class Line
    {
        public Point CenterPt;
        public Point EndPt;
    }
}
