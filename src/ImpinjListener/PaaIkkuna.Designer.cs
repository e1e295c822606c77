using OctaneSdkUseCases;
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace ImpinjListener

{
    partial class PaaIkkuna
    {
        private static byte kanava2;
        private static byte kanava1;
        private static byte kanava3;
        private static byte kanava4;
        [DllImport("user32.dll")]
        static extern bool PostMessage(IntPtr hWnd, UInt32 Msg, UInt32 wParam, UInt32 lParam);
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        static extern uint GetPrivateProfileString(string lohko, string label, string oletus, StringBuilder tulos, uint pituus, string tiedosto);
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        static extern uint WritePrivateProfileString(string lohko, string label, string uusi_oletus, string tiedosto);
        private static ulong aikaraja;
        private static Process ExTime_ohjelma = null;
        private static int toiminta_tapa = 0;
        private static bool maskaa_numero = false;
        private static bool koodaus_muoto;
        private static uint ISOLUKU = uint.MaxValue;
        private static Socket Ex_client = null;
        public class kiertolista
        {
            public int loppupaikka;
            int vanhin;
            int listapituus;
            uint[] nrot;
            uint[] kplt;
            ulong[] stamps;
            ulong[] vikat;

            public kiertolista(int pituus)
            {
                nrot = new uint[pituus + 1];
                kplt = new uint[pituus + 1];
                stamps = new ulong[pituus + 1];
                vikat = new ulong[pituus + 1];
                vanhin = 0;
                loppupaikka = 0;
                listapituus = pituus;
            }

            public int alusta(int pituus)
            {
                nrot = new uint[pituus + 1];
                kplt = new uint[pituus + 1];
                stamps = new ulong[pituus + 1];
                vikat = new ulong[pituus + 1];
                vanhin = 0;
                loppupaikka = 0;
                listapituus = pituus;
                return (0);
            }

            public uint anna_numero(int indeksi)
            {
                if (indeksi >= 0 && indeksi < loppupaikka)
                {
                    return (nrot[indeksi]);
                }
                return (0);
            }

            public uint anna_esiintymat(int indeksi)
            {
                if (indeksi >= 0 && indeksi < loppupaikka)
                {
                    return (kplt[indeksi]);
                }
                return (0);
            }

            public ulong anna_kesto(int indeksi)
            {
                if (indeksi >= 0 && indeksi < loppupaikka)
                {
                    return ((vikat[indeksi] - stamps[indeksi])/1000);
                }
                return (0);
            }

            public ulong anna_aika(int indeksi)
            {
                if (indeksi >= 0 && indeksi < loppupaikka)
                {
                    return (stamps[indeksi]);
                }
                return (0);
            }

            public void tyhjaa()
            {

                for (int idx = 0; idx < listapituus; idx++)
                {
                    nrot[idx] = 0;
                    kplt[idx] = 0;
                    stamps[idx] = 0;
                    vikat[idx] = 0;
                }
                vanhin = 0;
                loppupaikka = 0;
            }

            public Boolean onko_tama(uint tama, ulong aika)
            {
                int i, v;
                ulong aikaraja2 = 1000 * aikaraja;
                if (tama == 0) return (true);
                v = -1;
                for (i = 0; i < loppupaikka; i++)
                {
                    if (tama == nrot[i])
                    {
                        if (aika - vikat[i] > aikaraja2)
                        {
                            kplt[i] = 0;
                            stamps[i] = aika;
                            vikat[i] = aika;
                            return (false);
                        }
                        kplt[i]++;
                        vikat[i] = aika;
                        return (true);
                    }
                    if (aika - vikat[i] > aikaraja2)
                        { v = i; }
                    else
                    if (nrot[i] < 1)
                        { v = i; }

                }

                if (loppupaikka >= listapituus)
                {
                    if (v >= 0)
                    {
                        i = v;
                    }
                    else
                    {
                        i = vanhin;
                        vanhin++;
                        if (vanhin >= listapituus)
                        {
                            vanhin = 0;
                        }
                    }
                }
                else
                {
                    i = loppupaikka;
                    loppupaikka++;
                }
                nrot[i] = tama;
                kplt[i] = 0;
                stamps[i] = aika;
                vikat[i] = aika;

                return (false);
            }

            public Boolean poista_tama(uint tama)
            {
                if (tama == 0) return (true);
                for (int i = 0; i < loppupaikka; i++)
                {
                    if (tama == nrot[i])
                    {
                        nrot[i] = 0;
                        kplt[i] = 0;
                        stamps[i] = 0;
                        vikat[i] = 0;
                        return (true);
                    }
                }
                return (false);
            }

        }

        private static PaaIkkuna.kiertolista kl = new kiertolista(32);

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PaaIkkuna));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.avaaKisaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.salliLukijayhteydetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EX_LISTA = new System.Windows.Forms.ListBox();
            this.etsi_nappi = new System.Windows.Forms.Button();
            this.tagiluku = new System.Windows.Forms.Button();
            this.stoppi = new System.Windows.Forms.Button();
            this.Avaasocket = new System.Windows.Forms.Button();
            this.suljeyhteys = new System.Windows.Forms.Button();
            this.quadenor_logo = new System.Windows.Forms.PictureBox();
            this.ip_osoite = new System.Windows.Forms.TextBox();
            this.vain_tagi = new System.Windows.Forms.RadioButton();
            this.tagi_ja_aika = new System.Windows.Forms.RadioButton();
            this.sokettiyhteys = new System.Windows.Forms.RadioButton();
            this.LISTANKOKO = new System.Windows.Forms.TextBox();
            this.TESTAA = new System.Windows.Forms.Button();
            this.ASETA = new System.Windows.Forms.Button();
            this.tyhjaa = new System.Windows.Forms.Button();
            this.tamaPC = new System.Windows.Forms.TextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.laheta_rivi = new System.Windows.Forms.Button();
            this.poista_rivi = new System.Windows.Forms.Button();
            this.tilanne = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.AIKARAJA = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.aikakanavat = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.otatiedotkayttoon = new System.Windows.Forms.Button();
            this.bitti_maski = new System.Windows.Forms.CheckBox();
            this.koodaus_tapa = new System.Windows.Forms.CheckBox();
            this.pilvi = new System.Windows.Forms.RadioButton();
            this.testisanoma = new System.Windows.Forms.Button();
            this.testisiru = new System.Windows.Forms.TextBox();
            this.testikanava = new System.Windows.Forms.TextBox();
            this.kausi = new System.Windows.Forms.TextBox();
            this.kisaid = new System.Windows.Forms.TextBox();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.quadenor_logo)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(676, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.avaaKisaToolStripMenuItem,
            this.salliLukijayhteydetToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(73, 20);
            this.toolStripMenuItem1.Text = "Toiminnot";
            this.toolStripMenuItem1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // avaaKisaToolStripMenuItem
            // 
            this.avaaKisaToolStripMenuItem.Name = "avaaKisaToolStripMenuItem";
            this.avaaKisaToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.avaaKisaToolStripMenuItem.Text = "&Yhdistä ExTimeen";
            this.avaaKisaToolStripMenuItem.ToolTipText = "Lähettää kelloajan ExTimelle";
            this.avaaKisaToolStripMenuItem.Click += new System.EventHandler(this.Etsi);
            // 
            // salliLukijayhteydetToolStripMenuItem
            // 
            this.salliLukijayhteydetToolStripMenuItem.Name = "salliLukijayhteydetToolStripMenuItem";
            this.salliLukijayhteydetToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.salliLukijayhteydetToolStripMenuItem.Text = "&Salli lukijayhteydet";
            this.salliLukijayhteydetToolStripMenuItem.Click += new System.EventHandler(this.avaa_yhteys);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.exitToolStripMenuItem.Text = "&Talleta asetukset ja lopeta";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.Poistu);
            // 
            // EX_LISTA
            // 
            this.EX_LISTA.FormattingEnabled = true;
            this.EX_LISTA.Location = new System.Drawing.Point(4, 25);
            this.EX_LISTA.Name = "EX_LISTA";
            this.EX_LISTA.Size = new System.Drawing.Size(349, 264);
            this.EX_LISTA.TabIndex = 2;
            // 
            // etsi_nappi
            // 
            this.etsi_nappi.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.etsi_nappi.Location = new System.Drawing.Point(277, 373);
            this.etsi_nappi.Name = "etsi_nappi";
            this.etsi_nappi.Size = new System.Drawing.Size(76, 23);
            this.etsi_nappi.TabIndex = 3;
            this.etsi_nappi.Text = "&Etsi ExTime";
            this.etsi_nappi.UseVisualStyleBackColor = true;
            this.etsi_nappi.Click += new System.EventHandler(this.Etsi);
            // 
            // tagiluku
            // 
            this.tagiluku.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.tagiluku.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.tagiluku.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tagiluku.ForeColor = System.Drawing.Color.Red;
            this.tagiluku.Location = new System.Drawing.Point(369, 447);
            this.tagiluku.Name = "tagiluku";
            this.tagiluku.Size = new System.Drawing.Size(161, 23);
            this.tagiluku.TabIndex = 4;
            this.tagiluku.Text = "Aloita lukeminen";
            this.tagiluku.UseVisualStyleBackColor = false;
            this.tagiluku.Click += new System.EventHandler(this.Impj_dataluku);
            // 
            // stoppi
            // 
            this.stoppi.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.stoppi.Location = new System.Drawing.Point(561, 447);
            this.stoppi.Name = "stoppi";
            this.stoppi.Size = new System.Drawing.Size(106, 23);
            this.stoppi.TabIndex = 5;
            this.stoppi.Text = "Lopeta luku";
            this.stoppi.UseVisualStyleBackColor = true;
            this.stoppi.Click += new System.EventHandler(this.Impj_dataluku_lopetus);
            // 
            // Avaasocket
            // 
            this.Avaasocket.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Avaasocket.FlatAppearance.BorderSize = 2;
            this.Avaasocket.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.Avaasocket.Location = new System.Drawing.Point(369, 357);
            this.Avaasocket.Name = "Avaasocket";
            this.Avaasocket.Size = new System.Drawing.Size(161, 23);
            this.Avaasocket.TabIndex = 6;
            this.Avaasocket.Text = "Salli yhteydet (portti 1444)";
            this.Avaasocket.UseVisualStyleBackColor = true;
            this.Avaasocket.Click += new System.EventHandler(this.avaa_yhteys);
            // 
            // suljeyhteys
            // 
            this.suljeyhteys.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.suljeyhteys.Location = new System.Drawing.Point(561, 357);
            this.suljeyhteys.Name = "suljeyhteys";
            this.suljeyhteys.Size = new System.Drawing.Size(106, 23);
            this.suljeyhteys.TabIndex = 7;
            this.suljeyhteys.Text = "Sulje yhteys";
            this.suljeyhteys.UseVisualStyleBackColor = true;
            this.suljeyhteys.Click += new System.EventHandler(this.sulje_yhteys);
            // 
            // quadenor_logo
            // 
            this.quadenor_logo.Image = ((System.Drawing.Image)(resources.GetObject("quadenor_logo.Image")));
            this.quadenor_logo.Location = new System.Drawing.Point(414, 37);
            this.quadenor_logo.Name = "quadenor_logo";
            this.quadenor_logo.Size = new System.Drawing.Size(224, 241);
            this.quadenor_logo.TabIndex = 8;
            this.quadenor_logo.TabStop = false;
            // 
            // ip_osoite
            // 
            this.ip_osoite.AcceptsReturn = true;
            this.ip_osoite.Location = new System.Drawing.Point(369, 385);
            this.ip_osoite.Name = "ip_osoite";
            this.ip_osoite.Size = new System.Drawing.Size(161, 20);
            this.ip_osoite.TabIndex = 9;
            this.ip_osoite.Text = "192.168.1.124";
            // 
            // vain_tagi
            // 
            this.vain_tagi.AutoSize = true;
            this.vain_tagi.Location = new System.Drawing.Point(4, 379);
            this.vain_tagi.Name = "vain_tagi";
            this.vain_tagi.Size = new System.Drawing.Size(214, 17);
            this.vain_tagi.TabIndex = 10;
            this.vain_tagi.TabStop = true;
            this.vain_tagi.Text = "Lähetä vain taginumero, aika ExTimestä";
            this.vain_tagi.UseVisualStyleBackColor = true;
            this.vain_tagi.CheckedChanged += new System.EventHandler(this.Vaihtoehdot_1);
            this.vain_tagi.Click += new System.EventHandler(this.Vaihtoehdot_1);
            this.vain_tagi.Validated += new System.EventHandler(this.Vaihtoehdot_1);
            // 
            // tagi_ja_aika
            // 
            this.tagi_ja_aika.AutoSize = true;
            this.tagi_ja_aika.Location = new System.Drawing.Point(4, 403);
            this.tagi_ja_aika.Name = "tagi_ja_aika";
            this.tagi_ja_aika.Size = new System.Drawing.Size(204, 17);
            this.tagi_ja_aika.TabIndex = 11;
            this.tagi_ja_aika.TabStop = true;
            this.tagi_ja_aika.Text = "Taginumero ja aika suoraan ExTimelle";
            this.tagi_ja_aika.UseVisualStyleBackColor = true;
            this.tagi_ja_aika.CheckedChanged += new System.EventHandler(this.Vaihtoehdot_2);
            // 
            // sokettiyhteys
            // 
            this.sokettiyhteys.AutoSize = true;
            this.sokettiyhteys.Location = new System.Drawing.Point(4, 427);
            this.sokettiyhteys.Name = "sokettiyhteys";
            this.sokettiyhteys.Size = new System.Drawing.Size(254, 17);
            this.sokettiyhteys.TabIndex = 12;
            this.sokettiyhteys.TabStop = true;
            this.sokettiyhteys.Text = "Taginumero ja aika kellotapahtumana TCP/IP:llä";
            this.sokettiyhteys.UseVisualStyleBackColor = true;
            this.sokettiyhteys.CheckedChanged += new System.EventHandler(this.Vaihtoehdot_3);
            // 
            // LISTANKOKO
            // 
            this.LISTANKOKO.AcceptsReturn = true;
            this.LISTANKOKO.Location = new System.Drawing.Point(153, 327);
            this.LISTANKOKO.Name = "LISTANKOKO";
            this.LISTANKOKO.Size = new System.Drawing.Size(25, 20);
            this.LISTANKOKO.TabIndex = 17;
            this.LISTANKOKO.Text = "5";
            // 
            // TESTAA
            // 
            this.TESTAA.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.TESTAA.Location = new System.Drawing.Point(277, 298);
            this.TESTAA.Name = "TESTAA";
            this.TESTAA.Size = new System.Drawing.Size(76, 50);
            this.TESTAA.TabIndex = 18;
            this.TESTAA.Text = "Näytä lista";
            this.TESTAA.UseVisualStyleBackColor = true;
            this.TESTAA.Click += new System.EventHandler(this.testaa);
            // 
            // ASETA
            // 
            this.ASETA.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ASETA.Location = new System.Drawing.Point(4, 326);
            this.ASETA.Name = "ASETA";
            this.ASETA.Size = new System.Drawing.Size(142, 23);
            this.ASETA.TabIndex = 19;
            this.ASETA.Text = "Aseta muistilistan koko";
            this.ASETA.UseVisualStyleBackColor = true;
            this.ASETA.Click += new System.EventHandler(this.aseta_listan_koko);
            // 
            // tyhjaa
            // 
            this.tyhjaa.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.tyhjaa.Location = new System.Drawing.Point(188, 325);
            this.tyhjaa.Name = "tyhjaa";
            this.tyhjaa.Size = new System.Drawing.Size(76, 23);
            this.tyhjaa.TabIndex = 21;
            this.tyhjaa.Text = "Tyhjää lista";
            this.tyhjaa.UseVisualStyleBackColor = true;
            this.tyhjaa.Click += new System.EventHandler(this.tyhjaa_lista);
            // 
            // tamaPC
            // 
            this.tamaPC.Location = new System.Drawing.Point(277, 400);
            this.tamaPC.Name = "tamaPC";
            this.tamaPC.ReadOnly = true;
            this.tamaPC.Size = new System.Drawing.Size(76, 20);
            this.tamaPC.TabIndex = 22;
            this.tamaPC.TextChanged += new System.EventHandler(this.tamaPC_TextChanged);
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.textBox1.Location = new System.Drawing.Point(562, 385);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(106, 20);
            this.textBox1.TabIndex = 23;
            this.textBox1.Text = "ver 7.8.2022/MKo";
            // 
            // laheta_rivi
            // 
            this.laheta_rivi.Location = new System.Drawing.Point(4, 298);
            this.laheta_rivi.Name = "laheta_rivi";
            this.laheta_rivi.Size = new System.Drawing.Size(142, 23);
            this.laheta_rivi.TabIndex = 24;
            this.laheta_rivi.Text = "Lähetä valittu nykyajalla";
            this.laheta_rivi.UseVisualStyleBackColor = true;
            this.laheta_rivi.Click += new System.EventHandler(this.send_line);
            // 
            // poista_rivi
            // 
            this.poista_rivi.Location = new System.Drawing.Point(188, 298);
            this.poista_rivi.Name = "poista_rivi";
            this.poista_rivi.Size = new System.Drawing.Size(76, 23);
            this.poista_rivi.TabIndex = 25;
            this.poista_rivi.Text = "Poista valittu";
            this.poista_rivi.UseVisualStyleBackColor = true;
            this.poista_rivi.Click += new System.EventHandler(this.poista_tama_tagi);
            // 
            // tilanne
            // 
            this.tilanne.Location = new System.Drawing.Point(277, 424);
            this.tilanne.Name = "tilanne";
            this.tilanne.ReadOnly = true;
            this.tilanne.Size = new System.Drawing.Size(76, 20);
            this.tilanne.TabIndex = 26;
            this.tilanne.TextChanged += new System.EventHandler(this.tilanne_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 360);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(109, 13);
            this.label1.TabIndex = 27;
            this.label1.Text = "Tunnistin säilyy listalla";
            // 
            // AIKARAJA
            // 
            this.AIKARAJA.AcceptsReturn = true;
            this.AIKARAJA.Location = new System.Drawing.Point(119, 357);
            this.AIKARAJA.Name = "AIKARAJA";
            this.AIKARAJA.Size = new System.Drawing.Size(25, 20);
            this.AIKARAJA.TabIndex = 28;
            this.AIKARAJA.Text = "10";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(153, 360);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 13);
            this.label2.TabIndex = 29;
            this.label2.Text = "sekuntia";
            // 
            // aikakanavat
            // 
            this.aikakanavat.AcceptsReturn = true;
            this.aikakanavat.Location = new System.Drawing.Point(627, 298);
            this.aikakanavat.MaxLength = 5;
            this.aikakanavat.Name = "aikakanavat";
            this.aikakanavat.Size = new System.Drawing.Size(41, 20);
            this.aikakanavat.TabIndex = 30;
            this.aikakanavat.Text = "IIII";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(366, 302);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(250, 13);
            this.label3.TabIndex = 31;
            this.label3.Text = "Neljän antennin aikakanavakoodit, oletus kaikissa I";
            // 
            // otatiedotkayttoon
            // 
            this.otatiedotkayttoon.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.otatiedotkayttoon.Location = new System.Drawing.Point(561, 329);
            this.otatiedotkayttoon.Name = "otatiedotkayttoon";
            this.otatiedotkayttoon.Size = new System.Drawing.Size(106, 23);
            this.otatiedotkayttoon.TabIndex = 32;
            this.otatiedotkayttoon.Text = "Ota käyttöön";
            this.otatiedotkayttoon.UseVisualStyleBackColor = true;
            this.otatiedotkayttoon.Click += new System.EventHandler(this.ota_kayttoon);
            // 
            // bitti_maski
            // 
            this.bitti_maski.AutoSize = true;
            this.bitti_maski.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bitti_maski.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.bitti_maski.Location = new System.Drawing.Point(369, 319);
            this.bitti_maski.Name = "bitti_maski";
            this.bitti_maski.Size = new System.Drawing.Size(170, 17);
            this.bitti_maski.TabIndex = 33;
            this.bitti_maski.Text = "Käytä 16 bitin lukuna (0-65535)";
            this.bitti_maski.UseVisualStyleBackColor = true;
            this.bitti_maski.CheckedChanged += new System.EventHandler(this.merkkaa_vaihtuminen);
            // 
            // koodaus_tapa
            // 
            this.koodaus_tapa.AutoSize = true;
            this.koodaus_tapa.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.koodaus_tapa.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.koodaus_tapa.Location = new System.Drawing.Point(369, 338);
            this.koodaus_tapa.Name = "koodaus_tapa";
            this.koodaus_tapa.Size = new System.Drawing.Size(157, 17);
            this.koodaus_tapa.TabIndex = 34;
            this.koodaus_tapa.Text = "Sirunumero on BCD-koodina";
            this.koodaus_tapa.UseVisualStyleBackColor = true;
            this.koodaus_tapa.CheckedChanged += new System.EventHandler(this.merkkaa_vaihtuminen);
            // 
            // pilvi
            // 
            this.pilvi.AutoSize = true;
            this.pilvi.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.pilvi.Location = new System.Drawing.Point(5, 451);
            this.pilvi.Name = "pilvi";
            this.pilvi.Size = new System.Drawing.Size(206, 17);
            this.pilvi.TabIndex = 35;
            this.pilvi.TabStop = true;
            this.pilvi.Text = "Tapahtuma pilveen, kausi ja kisanID =";
            this.pilvi.UseVisualStyleBackColor = false;
            this.pilvi.CheckedChanged += new System.EventHandler(this.Vaihtoehdot_4);
            // 
            // testisanoma
            // 
            this.testisanoma.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.testisanoma.Location = new System.Drawing.Point(561, 410);
            this.testisanoma.Name = "testisanoma";
            this.testisanoma.Size = new System.Drawing.Size(106, 23);
            this.testisanoma.TabIndex = 36;
            this.testisanoma.Text = "Lähetä testi";
            this.testisanoma.UseVisualStyleBackColor = false;
            this.testisanoma.Click += new System.EventHandler(this.testisanoma_Click);
            // 
            // testisiru
            // 
            this.testisiru.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.testisiru.Location = new System.Drawing.Point(369, 410);
            this.testisiru.Name = "testisiru";
            this.testisiru.Size = new System.Drawing.Size(112, 20);
            this.testisiru.TabIndex = 37;
            this.testisiru.Text = "tag nro";
            this.testisiru.TextChanged += new System.EventHandler(this.testisiru_TextChanged);
            // 
            // testikanava
            // 
            this.testikanava.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.testikanava.Location = new System.Drawing.Point(509, 410);
            this.testikanava.Name = "testikanava";
            this.testikanava.Size = new System.Drawing.Size(21, 20);
            this.testikanava.TabIndex = 38;
            this.testikanava.Text = "T";
            this.testikanava.TextChanged += new System.EventHandler(this.merkkaa_vaihtuminen);
            // 
            // kausi
            // 
            this.kausi.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.kausi.Location = new System.Drawing.Point(215, 450);
            this.kausi.MaxLength = 8;
            this.kausi.Name = "kausi";
            this.kausi.Size = new System.Drawing.Size(64, 20);
            this.kausi.TabIndex = 39;
            this.kausi.Text = "kausi";
            this.kausi.TextChanged += new System.EventHandler(this.merkkaa_vaihtuminen);
            // 
            // kisaid
            // 
            this.kisaid.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.kisaid.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.kisaid.Location = new System.Drawing.Point(289, 450);
            this.kisaid.MaxLength = 8;
            this.kisaid.Name = "kisaid";
            this.kisaid.Size = new System.Drawing.Size(64, 20);
            this.kisaid.TabIndex = 40;
            this.kisaid.Text = "KISAID";
            this.kisaid.TextChanged += new System.EventHandler(this.merkkaa_vaihtuminen);
            // 
            // PaaIkkuna
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.stoppi;
            this.ClientSize = new System.Drawing.Size(676, 477);
            this.Controls.Add(this.kisaid);
            this.Controls.Add(this.kausi);
            this.Controls.Add(this.testikanava);
            this.Controls.Add(this.testisiru);
            this.Controls.Add(this.testisanoma);
            this.Controls.Add(this.pilvi);
            this.Controls.Add(this.koodaus_tapa);
            this.Controls.Add(this.bitti_maski);
            this.Controls.Add(this.otatiedotkayttoon);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.aikakanavat);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.AIKARAJA);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tilanne);
            this.Controls.Add(this.poista_rivi);
            this.Controls.Add(this.laheta_rivi);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.tamaPC);
            this.Controls.Add(this.tyhjaa);
            this.Controls.Add(this.ASETA);
            this.Controls.Add(this.TESTAA);
            this.Controls.Add(this.LISTANKOKO);
            this.Controls.Add(this.sokettiyhteys);
            this.Controls.Add(this.tagi_ja_aika);
            this.Controls.Add(this.vain_tagi);
            this.Controls.Add(this.ip_osoite);
            this.Controls.Add(this.quadenor_logo);
            this.Controls.Add(this.suljeyhteys);
            this.Controls.Add(this.Avaasocket);
            this.Controls.Add(this.stoppi);
            this.Controls.Add(this.tagiluku);
            this.Controls.Add(this.etsi_nappi);
            this.Controls.Add(this.EX_LISTA);
            this.Controls.Add(this.menuStrip1);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "PaaIkkuna";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Text = "ImpinjListener";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.quadenor_logo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem avaaKisaToolStripMenuItem;
        private System.Windows.Forms.Button etsi_nappi;
        private System.Windows.Forms.Button tagiluku;
        private System.Windows.Forms.Button stoppi;
        public System.Windows.Forms.ListBox EX_LISTA;
        private Button Avaasocket;
        private Button suljeyhteys;
        private ToolStripMenuItem exitToolStripMenuItem;
        private PictureBox quadenor_logo;
        private TextBox ip_osoite;
        private RadioButton vain_tagi;
        private RadioButton tagi_ja_aika;
        private RadioButton sokettiyhteys;
        private TextBox LISTANKOKO;
        private Button TESTAA;
        private Button ASETA;
        private Button tyhjaa;
        private ToolStripMenuItem salliLukijayhteydetToolStripMenuItem;
        private TextBox tamaPC;
        private TextBox textBox1;
        private Button laheta_rivi;
        private Button poista_rivi;
        private TextBox tilanne;
        private Label label1;
        private TextBox AIKARAJA;
        private Label label2;
        private TextBox aikakanavat;
        private Label label3;
        private Button otatiedotkayttoon;
        private CheckBox bitti_maski;
        private CheckBox koodaus_tapa;
        private RadioButton pilvi;
        private Button testisanoma;
        private TextBox testisiru;
        private TextBox testikanava;
        private TextBox kausi;
        private TextBox kisaid;
    }
}
