/*
 * Checks RotatorGraphic's dial on a 278-pixel square control. The stick is checked by rendering
 * the dial picture box to a bitmap and sampling pixels, and the background is read from the
 * picture box's image. Clicks and mouse moves reach the control through Ui.Raise, which calls the
 * picture box's protected On methods. The tooltip, a private field, is read by reflection. Every
 * helper and test relies on the centre and ring sizes in the comment below, which hold only for
 * this size.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Xunit;

namespace Jalrobex.Tests
{
    public class RotatorGraphicTests
    {
        // On a 278-pixel dial the centre is (139, 139) and the click ring runs 62.55 to 105.64 px out.
        static readonly Color Stick = Color.FromArgb(255, 69, 0);

        static RotatorGraphic Hosted(out Form form, out PictureBox dial)
        {
            RotatorGraphic rotator = new RotatorGraphic();
            form = Ui.Host(rotator);
            // The size is set after hosting, and the pixel coordinates below assume it.
            rotator.Size = new Size(278, 278);
            dial = Ui.Find<PictureBox>(rotator, "rotatorPicBox");
            return rotator;
        }

        static Bitmap Draw(PictureBox dial)
        {
            Bitmap bitmap = new Bitmap(dial.Width, dial.Height);
            // The rendered copy includes the drawn stick as well as the background image.
            dial.DrawToBitmap(bitmap, new Rectangle(0, 0, dial.Width, dial.Height));
            return bitmap;
        }

        static List<float> Clicks(RotatorGraphic rotator, PictureBox dial, params Point[] points)
        {
            List<float> angles = new List<float>();
            // The handler is attached before any click, and each request adds the angle carried in
            // the sender.
            rotator.NewPositionRequested += (s, e) => angles.Add((float)s);
            foreach (Point point in points)
            {
                Ui.Raise(dial, "OnClick", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
            }
            return angles;
        }

        [Fact]
        public void DialShowsTheReverseImageAndTheStickCounterclockwiseFromTheTop()
        {
            RotatorGraphic rotator = Hosted(out Form form, out PictureBox dial);
            using (form)
            {
                Color forward = ((Bitmap)dial.Image).GetPixel(0, 0);
                rotator.DisplayPosition = 90;
                // Without DisplayLine no stick is drawn at the sampled point.
                Assert.NotEqual(Stick, Draw(dial).GetPixel(88, 139));

                rotator.DisplayLine = true;
                rotator.DisplayPosition = 90;
                Bitmap drawn = Draw(dial);
                // At 90 the stick lies left of centre, 51 px out at (88, 139), so angles run
                // counterclockwise from the top.
                Assert.Equal(Stick, drawn.GetPixel(88, 139));
                Assert.NotEqual(Stick, drawn.GetPixel(188, 139));

                rotator.DisplayReverse = true;
                // Reverse swaps the background image.
                Assert.NotEqual(forward, ((Bitmap)dial.Image).GetPixel(0, 0));
                rotator.DisplayPosition = 90;
                drawn = Draw(dial);
                // Mirrored, the stick for 90 lies to the right of centre.
                Assert.Equal(Stick, drawn.GetPixel(188, 139));
                Assert.NotEqual(Stick, drawn.GetPixel(88, 139));

                rotator.DisplayReverse = false;
                Assert.Equal(forward, ((Bitmap)dial.Image).GetPixel(0, 0));
            }
        }

        [Fact]
        public void ClickInsideTheRingRequestsItsAngleAndOutsideRequestsNothing()
        {
            RotatorGraphic rotator = Hosted(out Form form, out PictureBox dial);
            using (form)
            {
                // Left, top, then the centre and beyond the ring's outer edge.
                List<float> angles = Clicks(rotator, dial, new Point(59, 139), new Point(139, 59), new Point(139, 139), new Point(19, 139));

                // (59, 139) is 80 px left of centre and inside the ring, giving 90. (139, 59) is
                // 80 px up, giving 360 rather than 0. The centre, at 0 px, and (19, 139), at 120
                // px, are outside the ring and request nothing.
                Assert.Equal(new[] { 90f, 360f }, angles);
            }
        }

        [Fact]
        public void ReverseMirrorsAClickAndTheTopGivesZero()
        {
            RotatorGraphic rotator = Hosted(out Form form, out PictureBox dial);
            using (form)
            {
                rotator.DisplayReverse = true;

                List<float> angles = Clicks(rotator, dial, new Point(59, 139), new Point(139, 59), new Point(139, 219));

                // When reversed, left gives 270, top gives 0, and (139, 219), 80 px below centre,
                // gives 180.
                Assert.Equal(new[] { 270f, 0f, 180f }, angles);
            }
        }

        [Fact]
        public void MovingOverTheRingShowsTheAngleAsATooltip()
        {
            RotatorGraphic rotator = Hosted(out Form form, out PictureBox dial);
            using (form)
            {
                // The tooltip is a private field, so reflection is the only way to reach it.
                ToolTip tip = (ToolTip)typeof(RotatorGraphic).GetField("RotatorPos", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(rotator);
                string shown = null;
                // OwnerDraw makes the Draw event hand over the text that would be shown.
                tip.OwnerDraw = true;
                tip.Draw += (s, e) => shown = e.ToolTipText;

                Ui.Raise(dial, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 59, 139, 0));
                // The tooltip appears through the message loop, so messages are pumped for up to
                // 20 × 50 ms, about one second.
                for (int i = 0; i < 20 && shown == null; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }

                // The angle is shown padded to three digits with one decimal place.
                Assert.Equal("090.0", shown);
            }
        }
    }
}
