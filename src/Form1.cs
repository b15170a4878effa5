/*
 * Runs a one-window RSA demo: the form's key pair encrypts the UTF-8 bytes of the original text
 * box with OAEP padding and decrypts them back into it. Encrypt stores the ciphertext in a field,
 * appends it in Base64 to the encrypted box and shows key values; Decrypt reads only that field,
 * so it needs an earlier successful Encrypt. Each failure is shown in a message box.
 */
using System;
using static System.Convert;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace RSADemo {
    public class Form1 : System.Windows.Forms.Form {
        /// <summary>
        /// Shared by encrypt, decrypt and key export, so all three use the same key pair.
        /// </summary>
        private readonly RSACryptoServiceProvider MyAsymmetricAlgorithm = new RSACryptoServiceProvider();

        internal System.Windows.Forms.Button ButtonDecrypt;
        internal System.Windows.Forms.Button ButtonEncrypt;
        internal System.Windows.Forms.Label LabelPublicKey;
        internal System.Windows.Forms.Label LabelPrivateKey;
        internal System.Windows.Forms.Label LabelEncrypted;
        internal System.Windows.Forms.Label LabelOriginal;
        internal System.Windows.Forms.TextBox TextBoxPublicKey;
        internal System.Windows.Forms.TextBox TextBoxPrivateKey;
        internal System.Windows.Forms.TextBox TextBoxEncrypted;
        internal System.Windows.Forms.TextBox TextBoxOriginal;
        private byte[] PlainTextBytes;
        /// <summary>
        /// Holds only the latest ciphertext; earlier lines in the encrypted box cannot be decrypted
        /// again.
        /// </summary>
        private byte[] CipherTextBytes;

        #region " Windows Form Designer generated code "

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            ButtonDecrypt = new System.Windows.Forms.Button();
            ButtonEncrypt = new System.Windows.Forms.Button();
            LabelPublicKey = new System.Windows.Forms.Label();
            LabelPrivateKey = new System.Windows.Forms.Label();
            LabelEncrypted = new System.Windows.Forms.Label();
            LabelOriginal = new System.Windows.Forms.Label();
            TextBoxPublicKey = new System.Windows.Forms.TextBox();
            TextBoxPrivateKey = new System.Windows.Forms.TextBox();
            TextBoxEncrypted = new System.Windows.Forms.TextBox();
            TextBoxOriginal = new System.Windows.Forms.TextBox();
            SuspendLayout();
            //
            //ButtonDecrypt
            //
            ButtonDecrypt.Location = new System.Drawing.Point(252, 98);
            ButtonDecrypt.Name = "ButtonDecrypt";
            ButtonDecrypt.Size = new System.Drawing.Size(75, 23);
            ButtonDecrypt.TabIndex = 20;
            ButtonDecrypt.Text = "Decrypt";
            ButtonDecrypt.UseVisualStyleBackColor = true;
            ButtonDecrypt.Click += new EventHandler(ButtonDecrypt_Click);
            //
            //ButtonEncrypt
            //
            ButtonEncrypt.Location = new System.Drawing.Point(158, 98);
            ButtonEncrypt.Name = "ButtonEncrypt";
            ButtonEncrypt.Size = new System.Drawing.Size(75, 23);
            ButtonEncrypt.TabIndex = 19;
            ButtonEncrypt.Text = "Encrypt";
            ButtonEncrypt.UseVisualStyleBackColor = true;
            ButtonEncrypt.Click += new EventHandler(ButtonEncrypt_Click);
            //
            //LabelPublicKey
            //
            LabelPublicKey.AutoSize = true;
            LabelPublicKey.Location = new System.Drawing.Point(74, 327);
            LabelPublicKey.Name = "LabelPublicKey";
            LabelPublicKey.Size = new System.Drawing.Size(57, 13);
            LabelPublicKey.TabIndex = 18;
            LabelPublicKey.Text = "Public Key";
            //
            //LabelPrivateKey
            //
            LabelPrivateKey.AutoSize = true;
            LabelPrivateKey.Location = new System.Drawing.Point(74, 142);
            LabelPrivateKey.Name = "LabelPrivateKey";
            LabelPrivateKey.Size = new System.Drawing.Size(61, 13);
            LabelPrivateKey.TabIndex = 17;
            LabelPrivateKey.Text = "Private Key";
            //
            //LabelEncrypted
            //
            LabelEncrypted.AutoSize = true;
            LabelEncrypted.Location = new System.Drawing.Point(352, 42);
            LabelEncrypted.Name = "LabelEncrypted";
            LabelEncrypted.Size = new System.Drawing.Size(55, 13);
            LabelEncrypted.TabIndex = 16;
            LabelEncrypted.Text = "Encrypted";
            //
            //LabelOriginal
            //
            LabelOriginal.AutoSize = true;
            LabelOriginal.Location = new System.Drawing.Point(79, 42);
            LabelOriginal.Name = "LabelOriginal";
            LabelOriginal.Size = new System.Drawing.Size(42, 13);
            LabelOriginal.TabIndex = 15;
            LabelOriginal.Text = "Original";
            //
            //TextBoxPublicKey
            //
            TextBoxPublicKey.Location = new System.Drawing.Point(147, 324);
            TextBoxPublicKey.Multiline = true;
            TextBoxPublicKey.Name = "TextBoxPublicKey";
            TextBoxPublicKey.Size = new System.Drawing.Size(180, 176);
            TextBoxPublicKey.TabIndex = 14;
            //
            //TextBoxPrivateKey
            //
            TextBoxPrivateKey.Location = new System.Drawing.Point(147, 142);
            TextBoxPrivateKey.Multiline = true;
            TextBoxPrivateKey.Name = "TextBoxPrivateKey";
            TextBoxPrivateKey.Size = new System.Drawing.Size(180, 176);
            TextBoxPrivateKey.TabIndex = 13;
            //
            //TextBoxEncrypted
            //
            TextBoxEncrypted.Location = new System.Drawing.Point(413, 39);
            TextBoxEncrypted.Multiline = true;
            TextBoxEncrypted.Name = "TextBoxEncrypted";
            TextBoxEncrypted.Size = new System.Drawing.Size(359, 461);
            TextBoxEncrypted.TabIndex = 12;
            //
            //TextBoxOriginal
            //
            TextBoxOriginal.Location = new System.Drawing.Point(146, 42);
            TextBoxOriginal.Name = "TextBoxOriginal";
            TextBoxOriginal.Size = new System.Drawing.Size(180, 20);
            TextBoxOriginal.TabIndex = 11;
            //
            //Form1
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(784, 564);
            Controls.Add(ButtonDecrypt);
            Controls.Add(ButtonEncrypt);
            Controls.Add(LabelPublicKey);
            Controls.Add(LabelPrivateKey);
            Controls.Add(LabelEncrypted);
            Controls.Add(LabelOriginal);
            Controls.Add(TextBoxPublicKey);
            Controls.Add(TextBoxPrivateKey);
            Controls.Add(TextBoxEncrypted);
            Controls.Add(TextBoxOriginal);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Name = "Form1";
            Text = "Test RSA Demo";
            ResumeLayout(false);
            PerformLayout();
        }

        private System.ComponentModel.IContainer components = null;

        #endregion

        public Form1() {
            InitializeComponent();
        }

        private void ButtonEncrypt_Click(object sender, EventArgs e) {
            try {
                PlainTextBytes = Encoding.UTF8.GetBytes(TextBoxOriginal.Text);
                // OAEP padding caps plaintext length by key size; longer text throws into the
                // catch.
                CipherTextBytes = MyAsymmetricAlgorithm.Encrypt(PlainTextBytes, true);
                TextBoxEncrypted.Text = TextBoxEncrypted.Text + "\r\n\r\n" + ToBase64String(CipherTextBytes);
                ShowPublicPrivate();
            } catch (Exception oops) {
                MessageBox.Show(oops.Message, "Error:" + oops.Message);
            }
        }

        private void ButtonDecrypt_Click(object sender, EventArgs e) {
            try {
                // Before any Encrypt this field is null, so the call throws and the catch reports
                // it.
                PlainTextBytes = MyAsymmetricAlgorithm.Decrypt(CipherTextBytes, true);
                TextBoxOriginal.Text = Encoding.UTF8.GetString(PlainTextBytes);
            } catch (Exception oops) {
                MessageBox.Show(oops.Message, "Error:" + oops.Message);
            }
        }

        private void ShowPublicPrivate() {
            try {
                // Passing true includes private values such as D; the public box shows the modulus
                // but not the exponent.
                var PublicPrivateKeyInfo = MyAsymmetricAlgorithm.ExportParameters(true);
                TextBoxPrivateKey.Text = ToBase64String(PublicPrivateKeyInfo.D);
                TextBoxPublicKey.Text = ToBase64String(PublicPrivateKeyInfo.Modulus);
            } catch (Exception oops) {
                MessageBox.Show(oops.Message, "Error:" + oops.Message);
            }
        }
    }
}
