using System;
using Elterex.Pay.Pos.Common;
using Elterex.Pay.Pos.Controls;
using Elterex.Pay.Pos.Helpers;
using Elterex.Pay.Pos.Properties;
using Elterex.Pay.Pos.Services;
using Elterex.Pay.Pos.Services.Contracts;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Elterex.Pay.Pos.Screens
{
    partial class PaymentScreen
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Every server call runs on a BackgroundWorker, and the completion handler runs on the UI
        /// thread. A catch in DoWork shows the error itself and sets handled, so the completion
        /// handler must return rather than show a second error screen.
        /// </summary>
        private void InsertCart()
        {
            this.valAmount.Text = this._form.Model.AmountString;
            this.UpdateStatus(ApplicationStatusType.Processing);

            var worker = new BackgroundWorker();
            var handled = false;

            worker.DoWork += (_, args) =>
                {
                    try
                    {
                        var request = new InsertCartRequest
                                          {
                                              Amount = this._form.Model.Amount,
                                              Reference = this._form.Model.Reference,
                                              LocationId = this._form.Model.LocationId,
                                              RegisterId = this._form.Model.RegisterId,
                                              CartItemRequests = this._form.Model.Items
                                          };

                        this._form.Log("Insert cart started - " + this._form.Version + ": " + request.SerializeToJson());

                        var result = this._api.InsertCart(request);
                        args.Result = result;
                    }
                    catch (Exception ex)
                    {
                        this._form.Log("Insert cart exception - " + this._form.Version + ": " + ex);

                        handled = true;

                        this.PerformSafely(() =>
                                   {
                                       this.HandleError(ex.ToString(), ErrorSeverityEnum.Exception);
                                   });
                    }
                };

            worker.RunWorkerCompleted += (_, args) =>
                {
                    if (handled) return;
                    
                    if (args.Error != null || args.Result == null)
                    {
                        this._form.Log("Insert cart error - " + this._form.Version + ": " + args);
                        this.HandleError(Resources.Error, ErrorSeverityEnum.Exception);
                        return;
                    }

                    var result = (InsertCartResponse)args.Result;

                    // The announcement is shown even when the insert failed.
                    if (!string.IsNullOrEmpty(result.AnnouncementMessage))
                    {
                        this._form.ShowNotification(result.AnnouncementMessage);
                    }

                    if (!result.Success)
                    {
                        this._form.Log("Insert cart unsuccessful - " + this._form.Version + ": " + result.SerializeToJson());

                        this.HandleError(result.Message, ErrorSeverityEnum.Warning);
                        return;
                    }

                    this._form.Log("Insert cart successful - " + this._form.Version + ": " + result.SerializeToJson());

                    // CartUrl holds the transaction id. The confirm, check and cancel requests all
                    // send it.
                    this._form.Model.CartUrl = result.TransactionId;

                    // Polling starts as soon as the cart exists and runs alongside the identity
                    // and SMS steps.
                    this.UpdateStatus(ApplicationStatusType.CartCreated);
                    this.ToggleTxt(this.txtSsnAppCode, true);

                    // If the server sends no interval, the screen polls every 1000 ms.
                    var interval = result.ProcessCartCheckIntervalMiliseconds;
                    this.CheckCart(interval ?? 1000);
                };

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Identifier precedence: any text in the SMS box means an SMS code. Otherwise, an
        /// identifier that passes the GSM check is a phone number, and anything else is a barcode
        /// or national ID.
        /// </summary>
        private void ConfirmCart()
        {
            this.UpdateStatus(ApplicationStatusType.Processing);

            var worker = new BackgroundWorker();
            var handled = false;

            worker.DoWork += (_, args) =>
            {
                try
                {
                    // DoWork runs off the UI thread, so control changes go through PerformSafely.
                    this.PerformSafely(() =>
                               {
                                   this.ToggleBtnContinue(false);
                                   this.ToggleBtnBackspace(false);
                               });

                    if (!string.IsNullOrEmpty(this.txtSmsCode.Text))
                    {
                        this.inputType = InputType.SmsCode;
                    }
                    else if (this.txtSsnAppCode.Text.IsGSMNumberValid())
                    {
                        this.inputType = InputType.GsmCode;
                    }
                    else
                    {
                        this.inputType = InputType.SsnAppCode;
                    }

                    var request = new ConfirmCartRequest
                                      {
                                          TransactionId = this._form.Model.CartUrl,
                                          Identifier = this.inputType == InputType.SmsCode ? this.txtSmsCode.Text : this.txtSsnAppCode.Text
                                      };

                    this._form.Log("Confirm cart started - " + this._form.Version + ": " + request.TransactionId);

                    var result = this._api.ConfirmCart(request);
                    args.Result = result;
                }
                catch (Exception ex)
                {
                    this._form.Log("Confirm cart exception - " + this._form.Version + ": " + ex);

                    handled = true;

                    this.PerformSafely(() => this.HandleError(ex.ToString(), ErrorSeverityEnum.Exception));
                }
            };

            worker.RunWorkerCompleted += (_, args) =>
                {
                    if (handled) return;

                    if (args.Error != null || args.Result == null)
                    {
                        this._form.Log("Confirm cart error - " + this._form.Version + ": " + args);
                        this.HandleError(Resources.Error, ErrorSeverityEnum.Exception);
                    }

                    var result = (ConfirmCartResponse)args.Result;

                    // A null result or a false Success both count as a rejected step. The box for
                    // the current status is reopened so the cashier can correct it.
                    if (result?.Success != true)
                    {
                        this._form.Log("Confirm cart unsuccessful - " + this._form.Version + ": " + result.SerializeToJson());

                        if (this._form.ApplicationStatus == ApplicationStatusType.CartIdentitySet)
                        {
                            this.ToggleTxt(this.txtSmsCode, true);
                        }
                        else
                        {
                            this.ToggleTxt(this.txtSsnAppCode, true);
                        }

                        this.UpdateStatus(ApplicationStatusType.Error, result?.Message);
                        this.ToggleBtnContinue(true);
                        this.ToggleBtnBackspace(true);

                        return;
                    }

                    // A confirm can complete the sale directly. Otherwise it only records the cart
                    // holder.
                    if (result.PaymentSuccessful)
                    {
                        this._form.Log("Sale successful - " + this._form.Version + ": " + result.SerializeToJson());

                        this._form.Result.Success = true;
                        this._form.Result.Result = result.PaymentInfo;

                        this._form.ShowSuccessScreen();
                    }
                    else
                    {
                        this._form.Log("Cart holder set - " + this._form.Version + ": " + result.SerializeToJson());

                        // A barcode or ID leads to the SMS step. An SMS code leaves the status at
                        // CartIdentitySet. A phone number waits for the customer, with the outcome
                        // arriving through CheckCart.
                        if (this.inputType == InputType.SsnAppCode)
                        {
                            this.UpdateStatus(ApplicationStatusType.CartIdentitySet);
                            this.ToggleTxt(this.txtSmsCode, true);
                        }
                        else if (this.inputType == InputType.SmsCode)
                        {
                            this.UpdateStatus(ApplicationStatusType.CartIdentitySet);
                        }
                        else if (this.inputType == InputType.GsmCode)
                        {
                            this.UpdateStatus(ApplicationStatusType.WaitingForCustomerConfirmation);
                        }

                        // After any accepted step, the identifier's clear button appears so the
                        // cashier can start over.
                        this.ToggleBtnClear(this.BtnClearSsnAppCode, this.txtSsnAppCode, true);
                    }
                };

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Actively cancels the cart.
        /// </summary>
        public void CancelCart()
        {
            var worker = new BackgroundWorker();
            var handled = false;
            var result = new ServiceResult { Success = true, ResultCode = 200 };

            worker.DoWork += (_, args) =>
                {
                    try
                    {
                        var request = new CancelCartRequest
                                          {
                                              TransactionId = this._form.Model.CartUrl
                                          };

                        this._form.Log("Cancel cart started - " + this._form.Version + ": " + request.SerializeToJson());

                        var response = this._api.CancelCart(request);
                        args.Result = response;
                    }
                    catch (Exception ex)
                    {
                        this._form.Log("Cancel cart exception - " + this._form.Version + ": " + ex);

                        handled = true;

                        this.PerformSafely(() =>
                                               {
                                                   this.HandleError(ex.ToString(), ErrorSeverityEnum.Exception);
                                               });
                    }
                };

            worker.RunWorkerCompleted += (_, args) =>
                {
                    if (handled || !result.Success) return;

                    if (args.Error != null || args.Result == null)
                    {
                        this._form.Log("Cancel cart error - " + this._form.Version + ": " + args);
                        this.HandleError(Resources.Error, ErrorSeverityEnum.Exception);
                        return;
                    }

                    var response = (CancelCartResponse)args.Result;

                    if (!response.Success)
                    {
                        this._form.Log("Cancel cart unsuccessful - " + this._form.Version + ": " + response.SerializeToJson());

                        this.HandleError(response.Message, ErrorSeverityEnum.Warning);
                    }
                    else
                    {
                        this._form.Log("Cancel cart successful - " + this._form.Version + ": " + response.SerializeToJson());

                        // The form closes only after the server reports the cancel as successful;
                        // a failure is shown as a warning.
                        this._form.Close();
                    }
                };

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Polls one request repeatedly until the server reports failure, a completed payment, or
        /// result code 10201. Exceptions while polling are logged only and show no error screen.
        /// </summary>
        private void CheckCart(int pollingInterval)
        {
            var handled = false;

            this._checkCartWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            this._checkCartWorker.DoWork += (_, args) =>
                {
                    try
                    {
                        var request = new CheckCartRequest { TransactionId = this._form.Model.CartUrl };

                        this._form.Log("Check cart started - " + this._form.Version + ": " + request.SerializeToJson());

                        CheckCartResponse result;

                        while (true)
                        {
                            // This check sits before each request, so a cancel never triggers
                            // another call.
                            if (this._checkCartWorkerCanceled)
                            {
                                this._form.Log("Check cart cancelled - " + this._form.Version);
                                handled = true;
                                return;
                            }

                            result = this._api.CheckCart(request);

                            if (!result.Success || result.PaymentSuccessful || result.ResultCode == AppSettings.PaymentCanceledResponseCode)
                            {
                                this._form.Log("Check cart done - " + this._form.Version);
                                break;
                            }

                            // Sleeping here blocks only the worker thread. The interval is in
                            // milliseconds.
                            Thread.Sleep(pollingInterval);
                        }

                        args.Result = result;
                    }
                    catch (Exception ex)
                    {
                        this._form.Log("Check cart exception - " + this._form.Version + ": " + ex);

                        handled = true;
                    }
                };

            this._checkCartWorker.RunWorkerCompleted += (_, args) =>
                {
                    if (handled) return;

                    if (args.Error != null || args.Result == null)
                    {
                        this._form.Log("Check cart error - " + this._form.Version + ": " + args);
                    }

                    var result = (CheckCartResponse)args.Result;

                    // A failed check is logged only. The screen stays as it is, and the cashier
                    // can still confirm or cancel.
                    if (!result.Success)
                    {
                        this._form.Log("Check cart unsuccessful - " + this._form.Version + ": " + result.SerializeToJson());

                        return;
                    }

                    if (result.PaymentSuccessful)
                    {
                        this._form.Log("Sale successful - " + this._form.Version + ": " + result.SerializeToJson());

                        this._form.Result.Success = true;
                        this._form.Result.Result = result.PaymentInfo;

                        this._form.ShowSuccessScreen();
                    }
                    else
                    {
                        // Polling ended with code 10201 and no payment, so the server's message is
                        // shown as a warning.
                        this._form.Log("Sale unsuccesful - " + this._form.Version + ": " + result.SerializeToJson());

                        this.HandleError(result.Message, ErrorSeverityEnum.Warning);
                        return;
                    }
                };

            this._checkCartWorker.RunWorkerAsync();
        }

        /// <summary>
        /// The text boxes sit in column 1 and span 2 columns, with the clear buttons in column 3.
        /// ToggleBtnClear changes that span when a button's visibility changes.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(PaymentScreen));
            this.txtSsnAppCode = new TextBox();
            this.txtSmsCode = new TextBox();
            this.lblAmount = new Label();
            this.valAmount = new Label();
            this.BtnClearSmsCode = new Button();
            this.pbBorderImage = new PictureBox();
            this.Numpad6 = new Button();
            this.Numpad5 = new Button();
            this.Numpad3 = new Button();
            this.Numpad2 = new Button();
            this.Numpad0 = new Button();
            this.Numpad4 = new Button();
            this.Numpad8 = new Button();
            this.Numpad9 = new Button();
            this.BtnBackspace = new Button();
            this.BtnContinue = new UnfocusedButton();
            this.Numpad1 = new Button();
            this.Numpad7 = new Button();
            this.plhSsnAppCode = new Label();
            this.plhSmsCode = new Label();
            this.pnlStatus = new Panel();
            this.lblStatus = new Label();
            this.sepVertical = new Panel();
            this.tlpNumpad = new TableLayoutPanel();
            this.pnlMain = new Panel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tlpForm = new TableLayoutPanel();
            this.BtnClearSsnAppCode = new Button();
            ((ISupportInitialize)(this.pbBorderImage)).BeginInit();
            this.pnlStatus.SuspendLayout();
            this.tlpNumpad.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tlpForm.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtSsnAppCode
            // 
            this.txtSsnAppCode.BackColor = Color.FromArgb(237, 237, 237);
            this.txtSsnAppCode.BorderStyle = BorderStyle.FixedSingle;
            this.tlpForm.SetColumnSpan(this.txtSsnAppCode, 2);
            this.txtSsnAppCode.Cursor = Cursors.Default;
            this.txtSsnAppCode.Dock = DockStyle.Fill;
            this.txtSsnAppCode.Enabled = false;
            this.txtSsnAppCode.Font = new Font("Segoe UI Semibold", 18F, FontStyle.Bold);
            this.txtSsnAppCode.ForeColor = SystemColors.ControlDarkDark;
            this.txtSsnAppCode.Location = new Point(26, 90);
            this.txtSsnAppCode.Margin = new Padding(1, 0, 0, 0);
            this.txtSsnAppCode.MaxLength = 11;
            this.txtSsnAppCode.Multiline = true;
            this.txtSsnAppCode.Name = "txtSsnAppCode";
            this.txtSsnAppCode.ReadOnly = true;
            this.txtSsnAppCode.Size = new Size(260, 35);
            this.txtSsnAppCode.TabIndex = 0;
            this.txtSsnAppCode.TabStop = false;
            this.txtSsnAppCode.TextAlign = HorizontalAlignment.Center;
            this.txtSsnAppCode.TextChanged += new EventHandler(this.txtSsnAppCode_TextChanged);
            // 
            // txtSmsCode
            // 
            this.txtSmsCode.BackColor = Color.FromArgb(237, 237, 237);
            this.txtSmsCode.BorderStyle = BorderStyle.FixedSingle;
            this.tlpForm.SetColumnSpan(this.txtSmsCode, 2);
            this.txtSmsCode.Cursor = Cursors.Default;
            this.txtSmsCode.Dock = DockStyle.Fill;
            this.txtSmsCode.Enabled = false;
            this.txtSmsCode.Font = new Font("Segoe UI Semibold", 18F, FontStyle.Bold);
            this.txtSmsCode.ForeColor = SystemColors.ControlDarkDark;
            this.txtSmsCode.Location = new Point(26, 160);
            this.txtSmsCode.Margin = new Padding(1, 0, 0, 0);
            this.txtSmsCode.MaxLength = 4;
            this.txtSmsCode.Multiline = true;
            this.txtSmsCode.Name = "txtSmsCode";
            this.txtSmsCode.ReadOnly = true;
            this.txtSmsCode.Size = new Size(260, 35);
            this.txtSmsCode.TabIndex = 0;
            this.txtSmsCode.TabStop = false;
            this.txtSmsCode.TextAlign = HorizontalAlignment.Center;
            this.txtSmsCode.TextChanged += new EventHandler(this.txtSmsCode_TextChanged);
            // 
            // lblAmount
            // 
            this.lblAmount.AutoSize = true;
            this.lblAmount.BackColor = Color.Transparent;
            this.lblAmount.Font = new Font("Segoe UI", 14.25F);
            this.lblAmount.ForeColor = SystemColors.ControlDarkDark;
            this.lblAmount.Location = new Point(25, 25);
            this.lblAmount.Margin = new Padding(0, 5, 0, 0);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new Size(89, 25);
            this.lblAmount.TabIndex = 0;
            this.lblAmount.Text = "Upphæð:";
            // 
            // valAmount
            // 
            this.valAmount.AutoSize = true;
            this.valAmount.BackColor = Color.Transparent;
            this.tlpForm.SetColumnSpan(this.valAmount, 2);
            this.valAmount.Dock = DockStyle.Fill;
            this.valAmount.Font = new Font("Segoe UI", 17F, FontStyle.Bold);
            this.valAmount.ForeColor = Color.FromArgb(100, 194, 161);
            this.valAmount.Location = new Point(114, 22);
            this.valAmount.Margin = new Padding(0, 2, 0, 0);
            this.valAmount.Name = "valAmount";
            this.valAmount.Size = new Size(222, 33);
            this.valAmount.TabIndex = 0;
            this.valAmount.Text = "1234 kr.";
            // 
            // BtnClearSmsCode
            // 
            this.BtnClearSmsCode.BackColor = SystemColors.ControlLight;
            this.BtnClearSmsCode.BackgroundImage = Resources.button_image_trash;
            this.BtnClearSmsCode.BackgroundImageLayout = ImageLayout.Center;
            this.BtnClearSmsCode.Cursor = Cursors.Hand;
            this.BtnClearSmsCode.Dock = DockStyle.Fill;
            this.BtnClearSmsCode.Enabled = false;
            this.BtnClearSmsCode.FlatAppearance.BorderColor = SystemColors.ControlDarkDark;
            this.BtnClearSmsCode.FlatStyle = FlatStyle.Flat;
            this.BtnClearSmsCode.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.BtnClearSmsCode.ForeColor = Color.Black;
            this.BtnClearSmsCode.Location = new Point(286, 160);
            this.BtnClearSmsCode.Margin = new Padding(0);
            this.BtnClearSmsCode.Name = "BtnClearSmsCode";
            this.BtnClearSmsCode.Size = new Size(50, 35);
            this.BtnClearSmsCode.TabIndex = 0;
            this.BtnClearSmsCode.TabStop = false;
            this.BtnClearSmsCode.UseVisualStyleBackColor = false;
            this.BtnClearSmsCode.Visible = false;
            this.BtnClearSmsCode.Click += new EventHandler(this.btnClearSmsCode_Click);
            // 
            // pbBorderImage
            // 
            this.pbBorderImage.BackColor = Color.Transparent;
            this.pbBorderImage.BackgroundImage = Resources.coloured_border;
            this.pbBorderImage.BackgroundImageLayout = ImageLayout.Stretch;
            this.pbBorderImage.Dock = DockStyle.Top;
            this.pbBorderImage.Location = new Point(0, 0);
            this.pbBorderImage.Name = "pbBorderImage";
            this.pbBorderImage.Size = new Size(741, 4);
            this.pbBorderImage.TabIndex = 0;
            this.pbBorderImage.TabStop = false;
            // 
            // Numpad6
            // 
            this.Numpad6.BackColor = Color.FromArgb(235, 235, 235);
            this.Numpad6.Cursor = Cursors.Hand;
            this.Numpad6.Dock = DockStyle.Fill;
            this.Numpad6.FlatAppearance.BorderColor = Color.DarkGray;
            this.Numpad6.FlatStyle = FlatStyle.Flat;
            this.Numpad6.Font = new Font("Segoe UI", 20F);
            this.Numpad6.ForeColor = SystemColors.ControlDarkDark;
            this.Numpad6.Location = new Point(238, 93);
            this.Numpad6.Name = "Numpad6";
            this.Numpad6.Size = new Size(94, 64);
            this.Numpad6.TabIndex = 0;
            this.Numpad6.TabStop = false;
            this.Numpad6.Text = "6";
            this.Numpad6.UseVisualStyleBackColor = false;
            this.Numpad6.Click += new EventHandler(this.numpad_Click);
            // 
            // Numpad5
            // 
            this.Numpad5.BackColor = Color.FromArgb(235, 235, 235);
            this.Numpad5.Cursor = Cursors.Hand;
            this.Numpad5.Dock = DockStyle.Fill;
            this.Numpad5.FlatAppearance.BorderColor = Color.DarkGray;
            this.Numpad5.FlatStyle = FlatStyle.Flat;
            this.Numpad5.Font = new Font("Segoe UI", 20F);
            this.Numpad5.ForeColor = SystemColors.ControlDarkDark;
            this.Numpad5.Location = new Point(138, 93);
            this.Numpad5.Name = "Numpad5";
            this.Numpad5.Size = new Size(94, 64);
            this.Numpad5.TabIndex = 0;
            this.Numpad5.TabStop = false;
            this.Numpad5.Text = "5";
            this.Numpad5.UseVisualStyleBackColor = false;
            this.Numpad5.Click += new EventHandler(this.numpad_Click);
            // 
            // Numpad3
            // 
            this.Numpad3.BackColor = Color.FromArgb(235, 235, 235);
            this.Numpad3.Cursor = Cursors.Hand;
            this.Numpad3.Dock = DockStyle.Fill;
            this.Numpad3.FlatAppearance.BorderColor = Color.DarkGray;
            this.Numpad3.FlatStyle = FlatStyle.Flat;
            this.Numpad3.Font = new Font("Segoe UI", 20F);
            this.Numpad3.ForeColor = SystemColors.ControlDarkDark;
            this.Numpad3.Location = new Point(238, 23);
            this.Numpad3.Name = "Numpad3";
            this.Numpad3.Size = new Size(94, 64);
            this.Numpad3.TabIndex = 0;
            this.Numpad3.TabStop = false;
            this.Numpad3.Text = "3";
            this.Numpad3.UseVisualStyleBackColor = false;
            this.Numpad3.Click += new EventHandler(this.numpad_Click);
            // 
            // Numpad2
            // 
            this.Numpad2.BackColor = Color.FromArgb(235, 235, 235);
            this.Numpad2.Cursor = Cursors.Hand;
            this.Numpad2.Dock = DockStyle.Fill;
            this.Numpad2.FlatAppearance.BorderColor = Color.DarkGray;
            this.Numpad2.FlatStyle = FlatStyle.Flat;
            this.Numpad2.Font = new Font("Segoe UI", 20F);
            this.Numpad2.ForeColor = SystemColors.ControlDarkDark;
            this.Numpad2.Location = new Point(138, 23);
            this.Numpad2.Name = "Numpad2";
            this.Numpad2.Size = new Size(94, 64);
            this.Numpad2.TabIndex = 0;
            this.Numpad2.TabStop = false;
            this.Numpad2.Text = "2";
            this.Numpad2.UseVisualStyleBackColor = false;
            this.Numpad2.Click += new EventHandler(this.numpad_Click);
            // 
            // Numpad0
            // 
            this.Numpad0.BackColor = Color.FromArgb(235, 235, 235);
            this.Numpad0.Cursor = Cursors.Hand;
            this.Numpad0.Dock = DockStyle.Fill;
            this.Numpad0.FlatAppearance.BorderColor = Color.DarkGray;
            this.Numpad0.FlatStyle = FlatStyle.Flat;
            this.Numpad0.Font = new Font("Segoe UI", 20F);
            this.Numpad0.ForeColor = SystemColors.ControlDarkDark;
            this.Numpad0.Location = new Point(138, 233);
            this.Numpad0.Name = "Numpad0";
            this.Numpad0.Size = new Size(94, 64);
            this.Numpad0.TabIndex = 0;
            this.Numpad0.TabStop = false;
            this.Numpad0.Text = "0";
            this.Numpad0.UseVisualStyleBackColor = false;
            this.Numpad0.Click += new EventHandler(this.numpad_Click);
            // 
            // Numpad4
            // 
            this.Numpad4.BackColor = Color.FromArgb(235, 235, 235);
            this.Numpad4.Cursor = Cursors.Hand;
            this.Numpad4.Dock = DockStyle.Fill;
            this.Numpad4.FlatAppearance.BorderColor = Color.DarkGray;
            this.Numpad4.FlatStyle = FlatStyle.Flat;
            this.Numpad4.Font = new Font("Segoe UI", 20F);
            this.Numpad4.ForeColor = SystemColors.ControlDarkDark;
            this.Numpad4.Location = new Point(38, 93);
            this.Numpad4.Name = "Numpad4";
            this.Numpad4.Size = new Size(94, 64);
            this.Numpad4.TabIndex = 0;
            this.Numpad4.TabStop = false;
            this.Numpad4.Text = "4";
            this.Numpad4.UseVisualStyleBackColor = false;
            this.Numpad4.Click += new EventHandler(this.numpad_Click);
            // 
            // Numpad8
            // 
            this.Numpad8.BackColor = Color.FromArgb(235, 235, 235);
            this.Numpad8.Cursor = Cursors.Hand;
            this.Numpad8.Dock = DockStyle.Fill;
            this.Numpad8.FlatAppearance.BorderColor = Color.DarkGray;
            this.Numpad8.FlatStyle = FlatStyle.Flat;
            this.Numpad8.Font = new Font("Segoe UI", 20F);
            this.Numpad8.ForeColor = SystemColors.ControlDarkDark;
            this.Numpad8.Location = new Point(138, 163);
            this.Numpad8.Name = "Numpad8";
            this.Numpad8.Size = new Size(94, 64);
            this.Numpad8.TabIndex = 0;
            this.Numpad8.TabStop = false;
            this.Numpad8.Text = "8";
            this.Numpad8.UseVisualStyleBackColor = false;
            this.Numpad8.Click += new EventHandler(this.numpad_Click);
            // 
            // Numpad9
            // 
            this.Numpad9.BackColor = Color.FromArgb(235, 235, 235);
            this.Numpad9.Cursor = Cursors.Hand;
            this.Numpad9.Dock = DockStyle.Fill;
            this.Numpad9.FlatAppearance.BorderColor = Color.DarkGray;
            this.Numpad9.FlatStyle = FlatStyle.Flat;
            this.Numpad9.Font = new Font("Segoe UI", 20F);
            this.Numpad9.ForeColor = SystemColors.ControlDarkDark;
            this.Numpad9.Location = new Point(238, 163);
            this.Numpad9.Name = "Numpad9";
            this.Numpad9.Size = new Size(94, 64);
            this.Numpad9.TabIndex = 0;
            this.Numpad9.TabStop = false;
            this.Numpad9.Text = "9";
            this.Numpad9.UseVisualStyleBackColor = false;
            this.Numpad9.Click += new EventHandler(this.numpad_Click);
            // 
            // BtnBackspace
            // 
            this.BtnBackspace.BackColor = Color.Silver;
            this.BtnBackspace.BackgroundImageLayout = ImageLayout.Center;
            this.BtnBackspace.Cursor = Cursors.Hand;
            this.BtnBackspace.Dock = DockStyle.Fill;
            this.BtnBackspace.Enabled = false;
            this.BtnBackspace.FlatAppearance.BorderColor = Color.DarkGray;
            this.BtnBackspace.FlatAppearance.MouseDownBackColor = Color.FromArgb(240, 181, 33);
            this.BtnBackspace.FlatAppearance.MouseOverBackColor = Color.FromArgb(240, 181, 33);
            this.BtnBackspace.FlatStyle = FlatStyle.Flat;
            this.BtnBackspace.Font = new Font("Segoe UI", 30F, FontStyle.Bold);
            this.BtnBackspace.ForeColor = Color.White;
            this.BtnBackspace.Location = new Point(38, 233);
            this.BtnBackspace.Name = "BtnBackspace";
            this.BtnBackspace.Size = new Size(94, 64);
            this.BtnBackspace.TabIndex = 0;
            this.BtnBackspace.TabStop = false;
            this.BtnBackspace.Text = "<";
            this.BtnBackspace.TextAlign = ContentAlignment.TopCenter;
            this.BtnBackspace.UseVisualStyleBackColor = false;
            this.BtnBackspace.Click += new EventHandler(this.btnBackspace_Click);
            // 
            // BtnContinue
            // 
            this.BtnContinue.BackColor = Color.Silver;
            this.BtnContinue.Cursor = Cursors.Hand;
            this.BtnContinue.Dock = DockStyle.Fill;
            this.BtnContinue.Enabled = false;
            this.BtnContinue.FlatAppearance.BorderColor = Color.DarkGray;
            this.BtnContinue.FlatAppearance.MouseDownBackColor = Color.FromArgb(75, 169, 136);
            this.BtnContinue.FlatAppearance.MouseOverBackColor = Color.FromArgb(75, 169, 136);
            this.BtnContinue.FlatStyle = FlatStyle.Flat;
            this.BtnContinue.Font = new Font("Segoe UI", 30F, FontStyle.Bold);
            this.BtnContinue.ForeColor = Color.White;
            this.BtnContinue.Location = new Point(238, 233);
            this.BtnContinue.Name = "BtnContinue";
            this.BtnContinue.Size = new Size(94, 64);
            this.BtnContinue.TabIndex = 0;
            this.BtnContinue.TabStop = false;
            this.BtnContinue.Text = "↵";
            this.BtnContinue.TextAlign = ContentAlignment.TopCenter;
            this.BtnContinue.UseCompatibleTextRendering = true;
            this.BtnContinue.UseVisualStyleBackColor = false;
            this.BtnContinue.Click += new EventHandler(this.btnContinue_Click);
            // 
            // Numpad1
            // 
            this.Numpad1.BackColor = Color.FromArgb(235, 235, 235);
            this.Numpad1.Cursor = Cursors.Hand;
            this.Numpad1.Dock = DockStyle.Fill;
            this.Numpad1.FlatAppearance.BorderColor = Color.DarkGray;
            this.Numpad1.FlatStyle = FlatStyle.Flat;
            this.Numpad1.Font = new Font("Segoe UI", 20F);
            this.Numpad1.ForeColor = SystemColors.ControlDarkDark;
            this.Numpad1.Location = new Point(38, 23);
            this.Numpad1.Name = "Numpad1";
            this.Numpad1.Size = new Size(94, 64);
            this.Numpad1.TabIndex = 0;
            this.Numpad1.TabStop = false;
            this.Numpad1.Text = "1";
            this.Numpad1.UseVisualStyleBackColor = false;
            this.Numpad1.Click += new EventHandler(this.numpad_Click);
            // 
            // Numpad7
            // 
            this.Numpad7.BackColor = Color.FromArgb(235, 235, 235);
            this.Numpad7.Cursor = Cursors.Hand;
            this.Numpad7.Dock = DockStyle.Fill;
            this.Numpad7.FlatAppearance.BorderColor = Color.DarkGray;
            this.Numpad7.FlatStyle = FlatStyle.Flat;
            this.Numpad7.Font = new Font("Segoe UI", 20F);
            this.Numpad7.ForeColor = SystemColors.ControlDarkDark;
            this.Numpad7.Location = new Point(38, 163);
            this.Numpad7.Name = "Numpad7";
            this.Numpad7.Size = new Size(94, 64);
            this.Numpad7.TabIndex = 0;
            this.Numpad7.TabStop = false;
            this.Numpad7.Text = "7";
            this.Numpad7.UseVisualStyleBackColor = false;
            this.Numpad7.Click += new EventHandler(this.numpad_Click);
            // 
            // plhSsnAppCode
            // 
            this.plhSsnAppCode.AutoSize = true;
            this.plhSsnAppCode.BackColor = Color.Transparent;
            this.tlpForm.SetColumnSpan(this.plhSsnAppCode, 3);
            this.plhSsnAppCode.Font = new Font("Segoe UI", 10F);
            this.plhSsnAppCode.ForeColor = SystemColors.ControlDarkDark;
            this.plhSsnAppCode.Location = new Point(26, 65);
            this.plhSsnAppCode.Margin = new Padding(1, 10, 0, 3);
            this.plhSsnAppCode.Name = "plhSsnAppCode";
            this.plhSsnAppCode.Size = new Size(237, 19);
            this.plhSsnAppCode.TabIndex = 0;
            this.plhSsnAppCode.Text = "Strikamerki, kennitala eða símanúmer";
            // 
            // plhSmsCode
            // 
            this.plhSmsCode.AutoSize = true;
            this.plhSmsCode.BackColor = Color.Transparent;
            this.tlpForm.SetColumnSpan(this.plhSmsCode, 3);
            this.plhSmsCode.Font = new Font("Segoe UI", 10F);
            this.plhSmsCode.ForeColor = SystemColors.ControlDarkDark;
            this.plhSmsCode.Location = new Point(26, 135);
            this.plhSmsCode.Margin = new Padding(1, 10, 0, 3);
            this.plhSmsCode.Name = "plhSmsCode";
            this.plhSmsCode.Size = new Size(66, 19);
            this.plhSmsCode.TabIndex = 0;
            this.plhSmsCode.Text = "SMS kóði";
            // 
            // pnlStatus
            // 
            this.pnlStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlStatus.BackColor = Color.DarkGray;
            this.pnlStatus.BorderStyle = BorderStyle.FixedSingle;
            this.tlpForm.SetColumnSpan(this.pnlStatus, 3);
            this.pnlStatus.Controls.Add(this.lblStatus);
            this.pnlStatus.Location = new Point(25, 225);
            this.pnlStatus.Margin = new Padding(0, 30, 0, 0);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Padding = new Padding(5, 6, 5, 6);
            this.pnlStatus.Size = new Size(311, 72);
            this.pnlStatus.TabIndex = 0;
            // 
            // lblStatus
            // 
            this.lblStatus.BackColor = Color.Transparent;
            this.lblStatus.Dock = DockStyle.Fill;
            this.lblStatus.FlatStyle = FlatStyle.Flat;
            this.lblStatus.Font = new Font("Segoe UI", 10F);
            this.lblStatus.ForeColor = Color.White;
            this.lblStatus.Location = new Point(5, 6);
            this.lblStatus.Margin = new Padding(0);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(299, 58);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "Vinnur...";
            this.lblStatus.UseCompatibleTextRendering = true;
            // 
            // sepVertical
            // 
            this.sepVertical.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.sepVertical.BackColor = SystemColors.ScrollBar;
            this.sepVertical.Location = new Point(0, 23);
            this.sepVertical.Margin = new Padding(0, 3, 3, 3);
            this.sepVertical.Name = "sepVertical";
            this.tlpNumpad.SetRowSpan(this.sepVertical, 4);
            this.sepVertical.Size = new Size(1, 274);
            this.sepVertical.TabIndex = 0;
            // 
            // tlpNumpad
            // 
            this.tlpNumpad.BackColor = Color.Transparent;
            this.tlpNumpad.ColumnCount = 5;
            this.tlpNumpad.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 35F));
            this.tlpNumpad.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tlpNumpad.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tlpNumpad.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tlpNumpad.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
            this.tlpNumpad.Controls.Add(this.BtnContinue, 3, 4);
            this.tlpNumpad.Controls.Add(this.sepVertical, 0, 1);
            this.tlpNumpad.Controls.Add(this.Numpad7, 1, 3);
            this.tlpNumpad.Controls.Add(this.Numpad0, 2, 4);
            this.tlpNumpad.Controls.Add(this.BtnBackspace, 1, 4);
            this.tlpNumpad.Controls.Add(this.Numpad1, 1, 1);
            this.tlpNumpad.Controls.Add(this.Numpad9, 3, 3);
            this.tlpNumpad.Controls.Add(this.Numpad2, 2, 1);
            this.tlpNumpad.Controls.Add(this.Numpad8, 2, 3);
            this.tlpNumpad.Controls.Add(this.Numpad3, 3, 1);
            this.tlpNumpad.Controls.Add(this.Numpad4, 1, 2);
            this.tlpNumpad.Controls.Add(this.Numpad5, 2, 2);
            this.tlpNumpad.Controls.Add(this.Numpad6, 3, 2);
            this.tlpNumpad.Dock = DockStyle.Fill;
            this.tlpNumpad.Location = new Point(373, 3);
            this.tlpNumpad.Name = "tlpNumpad";
            this.tlpNumpad.RowCount = 6;
            this.tlpNumpad.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlpNumpad.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tlpNumpad.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tlpNumpad.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tlpNumpad.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tlpNumpad.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlpNumpad.Size = new Size(365, 321);
            this.tlpNumpad.TabIndex = 1;
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = SystemColors.Control;
            this.pnlMain.BackgroundImage = ((Image)(resources.GetObject("pnlMain.BackgroundImage")));
            this.pnlMain.Controls.Add(this.tableLayoutPanel1);
            this.pnlMain.Controls.Add(this.pbBorderImage);
            this.pnlMain.Dock = DockStyle.Fill;
            this.pnlMain.Font = new Font("Segoe UI", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.pnlMain.Location = new Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new Size(741, 331);
            this.pnlMain.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.tlpNumpad, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.tlpForm, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 4);
            this.tableLayoutPanel1.Margin = new Padding(2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new Size(741, 327);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // tlpForm
            // 
            this.tlpForm.BackColor = Color.Transparent;
            this.tlpForm.ColumnCount = 5;
            this.tlpForm.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 25F));
            this.tlpForm.ColumnStyles.Add(new ColumnStyle());
            this.tlpForm.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpForm.ColumnStyles.Add(new ColumnStyle());
            this.tlpForm.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 28F));
            this.tlpForm.Controls.Add(this.lblAmount, 1, 1);
            this.tlpForm.Controls.Add(this.valAmount, 2, 1);
            this.tlpForm.Controls.Add(this.pnlStatus, 1, 6);
            this.tlpForm.Controls.Add(this.txtSsnAppCode, 1, 3);
            this.tlpForm.Controls.Add(this.plhSmsCode, 1, 4);
            this.tlpForm.Controls.Add(this.BtnClearSsnAppCode, 3, 3);
            this.tlpForm.Controls.Add(this.plhSsnAppCode, 1, 2);
            this.tlpForm.Controls.Add(this.txtSmsCode, 1, 5);
            this.tlpForm.Controls.Add(this.BtnClearSmsCode, 3, 5);
            this.tlpForm.Dock = DockStyle.Fill;
            this.tlpForm.Location = new Point(3, 3);
            this.tlpForm.Name = "tlpForm";
            this.tlpForm.RowCount = 8;
            this.tlpForm.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlpForm.RowStyles.Add(new RowStyle(SizeType.Percent, 12.66747F));
            this.tlpForm.RowStyles.Add(new RowStyle(SizeType.Percent, 12.66747F));
            this.tlpForm.RowStyles.Add(new RowStyle(SizeType.Percent, 12.66747F));
            this.tlpForm.RowStyles.Add(new RowStyle(SizeType.Percent, 12.66747F));
            this.tlpForm.RowStyles.Add(new RowStyle(SizeType.Percent, 12.66747F));
            this.tlpForm.RowStyles.Add(new RowStyle(SizeType.Percent, 36.66267F));
            this.tlpForm.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlpForm.Size = new Size(364, 321);
            this.tlpForm.TabIndex = 2;
            // 
            // BtnClearSsnAppCode
            // 
            this.BtnClearSsnAppCode.BackColor = SystemColors.ControlLight;
            this.BtnClearSsnAppCode.BackgroundImage = Resources.button_image_trash;
            this.BtnClearSsnAppCode.BackgroundImageLayout = ImageLayout.Center;
            this.BtnClearSsnAppCode.Cursor = Cursors.Hand;
            this.BtnClearSsnAppCode.Dock = DockStyle.Fill;
            this.BtnClearSsnAppCode.Enabled = false;
            this.BtnClearSsnAppCode.FlatAppearance.BorderColor = SystemColors.ControlDarkDark;
            this.BtnClearSsnAppCode.FlatStyle = FlatStyle.Flat;
            this.BtnClearSsnAppCode.Font = new Font("Segoe UI", 12F);
            this.BtnClearSsnAppCode.ForeColor = Color.Black;
            this.BtnClearSsnAppCode.Location = new Point(286, 90);
            this.BtnClearSsnAppCode.Margin = new Padding(0);
            this.BtnClearSsnAppCode.Name = "BtnClearSsnAppCode";
            this.BtnClearSsnAppCode.Size = new Size(50, 35);
            this.BtnClearSsnAppCode.TabIndex = 0;
            this.BtnClearSsnAppCode.TabStop = false;
            this.BtnClearSsnAppCode.UseVisualStyleBackColor = false;
            this.BtnClearSsnAppCode.Visible = false;
            this.BtnClearSsnAppCode.Click += new EventHandler(this.btnClearSsnAppCode_Click);
            // 
            // PaymentScreen
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.pnlMain);
            this.DoubleBuffered = true;
            this.Name = "PaymentScreen";
            this.Size = new Size(741, 331);
            ((ISupportInitialize)(this.pbBorderImage)).EndInit();
            this.pnlStatus.ResumeLayout(false);
            this.tlpNumpad.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tlpForm.ResumeLayout(false);
            this.tlpForm.PerformLayout();
            this.ResumeLayout(false);
        }

        private TextBox txtSsnAppCode;
        private TextBox txtSmsCode;
        private Label lblAmount;
        private Label valAmount;
        internal Button BtnClearSmsCode;
        private PictureBox pbBorderImage;
        internal Button Numpad7;
        internal Button Numpad1;
        internal UnfocusedButton BtnContinue;
        internal Button BtnBackspace;
        internal Button Numpad9;
        internal Button Numpad8;
        internal Button Numpad4;
        internal Button Numpad0;
        internal Button Numpad2;
        internal Button Numpad3;
        internal Button Numpad5;
        internal Button Numpad6;
        private Label plhSsnAppCode;
        private Label plhSmsCode;
        private Panel pnlStatus;
        private Label lblStatus;
        private Panel sepVertical;
        private TableLayoutPanel tlpNumpad;
        private Panel pnlMain;
        private TableLayoutPanel tlpForm;
        internal Button BtnClearSsnAppCode;
        private TableLayoutPanel tableLayoutPanel1;
    }
}
