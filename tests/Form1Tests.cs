/*
 * Tests Form1 with xUnit through its public text boxes and buttons. They check the window title
 * and icon, and that encrypting appends one Base64 ciphertext line and fills 128-byte key boxes.
 * They check that decrypting restores the latest text, and that a failure shows a message box
 * captioned "Error:" while leaving the boxes unchanged. Parallel runs are turned off because
 * ErrorCaptionOf treats any open form other than a Form1 as the message box.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RSADemo.Tests {
    public class Form1Tests {
        /// <summary>
        /// PerformClick raises Click only on a button that can be selected, so the form is shown
        /// first; callers dispose it.
        /// </summary>
        private static Form1 ShownForm() {
            var form = new Form1();
            form.Show();
            return form;
        }

        private static string[] CiphertextsIn(Form1 form) {
            // Each encryption adds one line, so splitting on CR and LF and dropping empty entries
            // gives one entry per ciphertext.
            return form.TextBoxEncrypted.Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        // Clicks the button and returns the caption of the message box it shows, closing that box.
        private static string ErrorCaptionOf(Button button) {
            string caption = null;
            // The message box blocks inside PerformClick in its own modal loop, but the timer
            // still ticks on this thread and closes it, letting the click return.
            using (var timer = new Timer { Interval = 100 }) {
                timer.Tick += (s, e) => {
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is Form1));
                    if (box != null) {
                        caption = box.Text;
                        box.Close();
                    }
                };
                timer.Start();
                button.PerformClick();
            }
            // Stays null if no box opened before the click returned, which makes the callers'
            // StartsWith fail.
            return caption;
        }

        [Fact]
        public void WindowOpensWithItsIconAndTitle() {
            using (var form = new Form1()) {
                Assert.Equal("Test RSA Demo", form.Text);
                Assert.Equal(16, form.Icon.Width);
            }
        }

        [Fact]
        public void EncryptAddsBase64CiphertextAndShowsTheKey() {
            using (var form = ShownForm()) {
                form.TextBoxOriginal.Text = "hello";
                form.ButtonEncrypt.PerformClick();
                var cipher = CiphertextsIn(form);
                Assert.Single(cipher);
                // For a 1024-bit key, one RSA block is 128 bytes.
                Assert.Equal(128, Convert.FromBase64String(cipher[0]).Length);
                Assert.Equal(128, Convert.FromBase64String(form.TextBoxPublicKey.Text).Length);
                Assert.Equal(128, Convert.FromBase64String(form.TextBoxPrivateKey.Text).Length);
            }
        }

        [Fact]
        public void DecryptGivesBackTheLatestText() {
            using (var form = ShownForm()) {
                // The non-ASCII text checks that multi-byte characters survive the round trip.
                form.TextBoxOriginal.Text = "héllo wörld";
                form.ButtonEncrypt.PerformClick();
                form.TextBoxOriginal.Text = "";
                form.ButtonDecrypt.PerformClick();
                Assert.Equal("héllo wörld", form.TextBoxOriginal.Text);

                form.TextBoxOriginal.Text = "second";
                form.ButtonEncrypt.PerformClick();
                form.TextBoxOriginal.Text = "";
                form.ButtonDecrypt.PerformClick();
                Assert.Equal("second", form.TextBoxOriginal.Text);
                // Decrypt used only the newest ciphertext, although both stay listed.
                Assert.Equal(2, CiphertextsIn(form).Length);
            }
        }

        [Fact]
        public void ErrorsShowAMessageBoxAndChangeNoBox() {
            using (var form = ShownForm()) {
                // Decrypting before anything has been encrypted fails and leaves the original box
                // empty.
                Assert.StartsWith("Error:", ErrorCaptionOf(form.ButtonDecrypt));
                Assert.Equal("", form.TextBoxOriginal.Text);

                // 44 characters, 88 UTF-8 bytes: over the 86 bytes that OAEP leaves a 1024-bit key.
                var tooLong = new string('é', 44);
                form.TextBoxOriginal.Text = tooLong;
                Assert.StartsWith("Error:", ErrorCaptionOf(form.ButtonEncrypt));
                Assert.Equal(tooLong, form.TextBoxOriginal.Text);
                Assert.Equal("", form.TextBoxEncrypted.Text);
                Assert.Equal("", form.TextBoxPrivateKey.Text);
                Assert.Equal("", form.TextBoxPublicKey.Text);
            }
        }
    }
}
