/*
 * Reads printer settings into the form's tabs and writes edited values back to the printer through
 * _nwPrinterDriver, or to the document or local printer config when the printer is offline. Almost
 * every read or write first calls CheckConnection, which rebuilds a dropped connection from its
 * stored type and string, and then gives up quietly if IsConnected is still false. Values read
 * from the printer are kept in _printerProperties, and the save methods edit that object in place,
 * so a Show method must run before the matching Set method. ShowPrinterStatus switches the form to
 * offline mode via ShowOfflineSettings when the printer's replies are too short, and _isOffline
 * keeps that from running twice. Errors are logged, the cursor is reset, and a localized message
 * box is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ListView = System.Windows.Forms.ListView;
using Tortalin.Common.Logging;
using PrinterDriverDLL.Components.Settings;
using PrinterDriverDLL;
using System.Globalization;
using ListViewItem = System.Windows.Forms.ListViewItem;
using TabControl = System.Windows.Forms.TabControl;
using TabPage = System.Windows.Forms.TabPage;
using static PrinterDriverDLL.PrinterDriver;
using Application = System.Windows.Forms.Application;
using CheckBox = System.Windows.Forms.CheckBox;
using DialogResult = System.Windows.Forms.DialogResult;
using FormClosingEventArgs = System.Windows.Forms.FormClosingEventArgs;
using FormWindowState = System.Windows.Forms.FormWindowState;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;
using Keys = System.Windows.Forms.Keys;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using LorbeLia.LorbeLiaResources;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;
using Label = System.Windows.Forms.Label;

namespace LorbeLia
{
	public partial class LorbeLiaForm : MaterialSkin.Controls.CustomMaterialRoundedForm
	{
        #region SYSTEM VARIABLES
        /// <summary>
        /// Fills the System Variables tab with the five common variables, the seven-day batch, the
        /// time offset and the audit code. The fields are blanked first, so a disconnected printer
        /// leaves them empty rather than showing stale values.
        /// </summary>
        private void ShowSystemVariables()
		{
			try
			{
                //Common Variabels	
				txtCommonVariable1.Text = "";
				txtCommonVariable2.Text = "";
				txtCommonVariable3.Text = "";
				txtCommonVariable4.Text = "";
				txtCommonVariable5.Text = "";
                cboSevenDay.SelectedIndex = 0;
				nmSevenDayHour.Value = 0;
				nmSevenDayMinute.Value = 0;
				nmTimeOffsetHour.Value = 0;
				nmTimeOffsetMinute.Value = 0;
				txtAuditLine.Text = "";
				txtAuditCustomer.Text = "";
				txtAuditSite.Text = "";

                CheckConnection();

                #region Common Varianbles

                // The return comes before the wait cursor is set, so nothing needs resetting on
                // this path.
                if (!_nwPrinterDriver.IsConnected) return;

				Cursor.Current = Cursors.WaitCursor;

				txtCommonVariable1.Text = _nwPrinterDriver.RequestVO(1);
                // The connection is checked after each request, so a link that drops mid-sequence
                // is rebuilt before the next request.
                CheckConnection();
				txtCommonVariable2.Text = _nwPrinterDriver.RequestVO(2);
                CheckConnection();
                txtCommonVariable3.Text = _nwPrinterDriver.RequestVO(3);
                CheckConnection();
                txtCommonVariable4.Text = _nwPrinterDriver.RequestVO(4);
                CheckConnection();
                txtCommonVariable5.Text = _nwPrinterDriver.RequestVO(5);
                CheckConnection();

				string[] sevenDayBatch = _nwPrinterDriver.RequestSevenDayBatch();
				// Reply fields start at index 1; Length > 3 guarantees indexes 1 to 3 exist. A
				// shorter reply leaves the defaults set above. A non-numeric field or a value
				// outside a control's range throws and ends in the catch below.
				if (sevenDayBatch.Length > 3)
				{
					cboSevenDay.SelectedIndex = Convert.ToInt32(sevenDayBatch[1]);
					nmSevenDayHour.Value = Convert.ToDecimal(sevenDayBatch[2]);
					nmSevenDayMinute.Value = Convert.ToDecimal(sevenDayBatch[3]);
				}
                CheckConnection();

                string[] timeOffset = _nwPrinterDriver.RequestTimeOffset();
				if (timeOffset.Length > 2)
				{
					nmTimeOffsetHour.Value = Convert.ToDecimal(timeOffset[1]);
					nmTimeOffsetMinute.Value = Convert.ToDecimal(timeOffset[2]);
				}

                CheckConnection();

                string[] auditCode = _nwPrinterDriver.RequestAuditCode();
				if (auditCode.Length > 3)
				{
					txtAuditLine.Text = auditCode[1];
					// The audit values as read are also kept in the _accepted fields, apart from
					// the text boxes the user can edit.
					_acceptedAuditLine = auditCode[1];
					txtAuditCustomer.Text = auditCode[2];
					_acceptedAuditCustomer = auditCode[2];
					txtAuditSite.Text = auditCode[3];
					_acceptedAuditSite = auditCode[3];
				}
                #endregion

				Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
				Cursor.Current = Cursors.Default;
				MessageBox.Show(LorbeLiaRes.MsgErrorPrinterSettingsRead, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

        /// <summary>
        /// Reads _printerProperties from the printer and fills the Advanced tab. A negative
        /// property value disables its control, and SetAdvancedSettings writes back only enabled
        /// controls, so unsupported properties are sent back unchanged.
        /// </summary>
        private void ShowAdvancedSettings()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// Both the global Cursor.Current and the form's own Cursor are set; both are reset
				// after the try/catch, so they are reset on success, failure or no connection.
				Cursor = Cursors.WaitCursor;
                CheckConnection();

				if (_nwPrinterDriver.IsConnected)
				{
					_printerProperties = _nwPrinterDriver.ReadPrinterProperties();
					UpdatePrinterPropertiesUI();

					btnFirmwareUpdate.Visible = _nwPrinterDriver.IsUnicodePrinter;

					ckUseRibbon.Checked = _printerProperties.UseRibbon;
					nmLateralAdvance.Enabled = _printerProperties.LateralAdvance >= 0;
					if (nmLateralAdvance.Enabled)
						nmLateralAdvance.Value = _printerProperties.LateralAdvance;

					nmSideSteps.Enabled = _printerProperties.SideSteps >= 0;
					if (nmSideSteps.Enabled)
						nmSideSteps.Value = _printerProperties.SideSteps;

					nmRibbonSpeed.Enabled = _printerProperties.RibbonSpeed >= 0;
					if (nmRibbonSpeed.Enabled)
						nmRibbonSpeed.Value = _printerProperties.RibbonSpeed;

					nmMechanicalLength.Enabled = _printerProperties.MechanicalLength >= 0;
					if (nmMechanicalLength.Enabled)
						nmMechanicalLength.Value = _printerProperties.MechanicalLength;

					// The panel is shown only when the printer reports a ribbon speed, that is
					// RibbonSpeed >= 0.
					pnlTPExtra2.Visible = nmRibbonSpeed.Enabled;
				}
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
				Cursor.Current = Cursors.Default;
				MessageBox.Show(LorbeLiaRes.MsgErrorPrinterSettingsRead, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}

			Cursor.Current = Cursors.Default;
			Cursor = Cursors.Default;
		}

        /// <summary>
        /// Writes the Advanced tab back into the _printerProperties read earlier by
        /// ShowAdvancedSettings or ShowPrinterStatus, then saves the whole object. The second
        /// argument is true here and false in SetPrinterSettings.
        /// </summary>
        private void SetAdvancedSettings()
		{
			try
			{
                CheckConnection();

				if (!_nwPrinterDriver.IsConnected) return;

				Cursor.Current = Cursors.WaitCursor;

				if (ckUseRibbon.Enabled) _printerProperties.UseRibbon = ckUseRibbon.Checked;

				if (nmLateralAdvance.Enabled) _printerProperties.LateralAdvance = (int)nmLateralAdvance.Value;

				if (nmSideSteps.Enabled) _printerProperties.SideSteps = (int)nmSideSteps.Value;

				if (nmRibbonSpeed.Enabled) _printerProperties.RibbonSpeed = (int)nmRibbonSpeed.Value;

				if (nmMechanicalLength.Enabled) _printerProperties.MechanicalLength = (int)nmMechanicalLength.Value;

                _nwPrinterDriver.SavePrinterProperties(_printerProperties, true);

                Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
				Cursor.Current = Cursors.Default;
				MessageBox.Show(LorbeLiaRes.MsgErrorPrinterSettingsSet, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}
		#endregion

		#region LABELS

		/// <summary>
		/// Lists the formats held by the driver, numbered from 1 with three digits; the second
		/// format named "X" becomes "002: X".
		/// </summary>
		private void ShowFormats()
		{
			try
			{
				CheckConnection();

				if (!_nwPrinterDriver.IsConnected) return;

				Cursor.Current = Cursors.WaitCursor;

				int index = 0;
				lstFormats.BeginUpdate();
				lstFormats.Items.Clear();
				// ToArray iterates over a snapshot, not the driver's live collection.
				foreach (string item in _nwPrinterDriver.Formats.ToArray())
				{
					index++;
					lstFormats.Items.Add(index.ToString("000") + ": " + item);
				}
				lstFormats.EndUpdate();

				Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
				Cursor.Current = Cursors.Default;
				MessageBox.Show(LorbeLiaRes.MsgErrorPrinterStatusRead, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
			// The list is cleared on refresh, so no item stays selected and both buttons end up
			// disabled. This line is skipped when the method returns early because the printer is
			// not connected.
			cmdDeletePrintFormat.Enabled = lstFormats.SelectedItems.Count > 0;
			cmdLoadPrintFormat.Enabled = lstFormats.SelectedItems.Count > 0;
		}
		#endregion

		#region PRINTER STATUS

		/// <summary>
		/// Requests the C10 and C11 replies and the printer properties, then shows language,
		/// firmware version, error text and hardware status. A reply with fewer than 4 fields is
		/// treated as a lost connection: IsConnected is cleared, and the offline view is shown if
		/// it is not shown already.
		/// </summary>
		private void ShowPrinterStatus()
		{
			try
			{
                CheckConnection();

				if (!_nwPrinterDriver.IsConnected) return;

				Cursor.Current = Cursors.WaitCursor;

				string[] VF = _nwPrinterDriver.RequestC10();
				string[] QC = _nwPrinterDriver.RequestC11();
				_printerProperties = _nwPrinterDriver.ReadPrinterProperties();

				if (VF.Length >= 4)
				{
					// The language comes from _printerProperties, not from the C10 reply; only
					// VF[3] supplies the firmware version.
					lbStLanguage.Text = GetLanguage(_printerProperties.Language.ToString());
					lbStFirmwareVersion.Text = VF[3];
				}
				else
				{
					_nwPrinterDriver.IsConnected = false;
					if (!_isOffline) ShowOfflineSettings();
				}
				
				// This tries to reconnect after a short C10 reply. If that fails, the method
				// stops, and the already fetched C11 reply is not shown.
				CheckConnection();
                if (!_nwPrinterDriver.IsConnected) return;

				if (QC.Length >= 4)
				{
					txtStError.Text = QC[2];
					lblStatus.Text = _nwPrinterDriver.HardwarePrinterStatus.ToString();
				}
				else
				{
					_nwPrinterDriver.IsConnected = false;
					if (!_isOffline) ShowOfflineSettings();
				}

				Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
				Cursor.Current = Cursors.Default;
				MessageBox.Show(LorbeLiaRes.MsgErrorPrinterStatusRead, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Maps the printer's language number, as a string, to a display name; for example,
		/// Language 3 gives "3" and then "Spanish". Any number not listed falls to the default
		/// case.
		/// </summary>
		private static string GetLanguage(string sID)
		{
			string sLang;

			switch(sID)
			{
				case "0":
					sLang="English";
					break;
				case "1":
					sLang="French";
					break;
				case "2":
					sLang="Italien";
					break;
				case "3":
					sLang="Spanish";
					break;
				case "4":
					sLang="German";
					break;
				case "5":
					sLang="Dutch";
					break;
				case "6":
					sLang="Czech";
					break;
				case "7":
					sLang="Turkish";
					break;
				case "8":
					sLang="Portuguese";
					break;
				case "9":
					sLang="Dutch";
					break;
				case "10":
					sLang="Polish";
					break;
				case "11":
					sLang="Swedish";
					break;
				case "65":
					sLang="Chinese";
					break;
				case "66":
					sLang="Korean";
					break;
				default:
					sLang="German";
					break;
			}
			return sLang;
		}
		#endregion

		#region PRINTER DATA
		/// <summary>
		/// Copies each enabled control of the Printer Data tab into _printerProperties and saves
		/// it. Disabled controls, such as the date and time pickers in offline mode, leave the
		/// values last read from the printer.
		/// </summary>
		private void SetPrinterSettings()
		{
			try
			{
                CheckConnection();
                if (!_nwPrinterDriver.IsConnected) return;

				Cursor = Cursors.WaitCursor;

				if (cmbLanguage.Enabled) _printerProperties.Language = cmbLanguage.SelectedIndex;

				if (cmbMirror.Enabled) _printerProperties.Mirror = cmbMirror.SelectedIndex;

				if (cmbMirror.Enabled) _printerProperties.Resistance = (int)nmResistance.Value;

				if (pickerDate.Enabled) _printerProperties.Date = pickerDate.Value;

				if (pickerTime.Enabled) _printerProperties.Time = pickerTime.Value;

				// Maps the control's value to the printer's density step as value / 100 * 10 - 1.
				// For example, 50 gives 4, 100 gives 9 and 10 gives 0. A fractional result such as
				// 4.5 from 55 is rounded to even by Convert.ToInt16, giving 4.
				if (nmDensity.Enabled) _printerProperties.Density = Convert.ToInt16(Convert.ToDouble(nmDensity.Value.ToString(CultureInfo.InvariantCulture)) / 100 * 10 - 1);

				if (cmbExtSignal.Enabled) _printerProperties.ExtSignal = cmbExtSignal.SelectedIndex;

				if (nmPrintSpeed.Enabled) _printerProperties.PrintSpeed = (int) nmPrintSpeed.Value;

				if (nmBackwardSpeed.Enabled) _printerProperties.BackwardSpeed = (int)nmBackwardSpeed.Value;

				if (nmPrintSep.Enabled) _printerProperties.PrintSep = (int)nmPrintSep.Value;

				if (nmPrintCycle.Enabled) _printerProperties.PrintCycle = (int) nmPrintCycle.Value;

				// Target is written whether or not the radio buttons are enabled.
				_printerProperties.Target = rbYes.Checked;

				if (nmPrintDelay.Enabled) _printerProperties.PrintDelay = (int) nmPrintDelay.Value;

				if (nmEValve.Enabled) _printerProperties.EValve = (int) nmEValve.Value;

				if (nmEValveOff.Enabled) _printerProperties.EValveOff = (int) nmEValveOff.Value;

				if (nmECD.Enabled) _printerProperties.CycleEndDelay = (int) nmECD.Value;

				if (nmMotors.Enabled) _printerProperties.Motors = (int)nmMotors.Value;

				if (nmDelayBetweenPrintheads.Enabled) _printerProperties.DelayBetweenPrintheads = (int)nmDelayBetweenPrintheads.Value;

				if (nmHeadReturnDelay.Enabled) _printerProperties.HeadReturnDelay = (int)nmHeadReturnDelay.Value;

                _nwPrinterDriver.SavePrinterProperties(_printerProperties, false);

                Cursor = Cursors.Default;
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
				Cursor = Cursors.Default;
				MessageBox.Show(LorbeLiaRes.MsgErrorPrinterSettingsSet, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}
		#endregion

		#region OFFLINE
		/// <summary>
		/// Switches the form to offline mode. It sets _isOffline, blanks the status labels and
		/// disables the date and time pickers. It then loads speed and density from the document
		/// settings or from the driver's saved printer config, whichever setting applies, with the
		/// document taking precedence.
		/// </summary>
		private void ShowOfflineSettings()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				_isOffline = true;
				lbStFormat.Text = "---";
				lbStCount.Text = "---";
				pickerTime.Enabled = false;
				pickerDate.Enabled = false;

				if (SettingsProxy.GetInst().SavePrinterSettingsInDoc)
				{
					// Both document values must be non-empty; otherwise the controls keep their
					// current values.
					if (SettingsProxy.GetInst().Speed_InDoc != "" &&
						SettingsProxy.GetInst().Density_InDoc != "")
					{
						nmPrintSpeed.Value = Convert.ToInt32(SettingsProxy.GetInst().Speed_InDoc);
						nmDensity.Value = Convert.ToInt32(SettingsProxy.GetInst().Density_InDoc);
					}
				}
				else if (SettingsProxy.GetInst().SavePrinterSettings)
				{
					_printerDriver.GetPrinterConfig();
					if (_printerDriver.oPrinterConfig != null)
					{
						nmPrintSpeed.Value = Convert.ToInt32(_printerDriver.oPrinterConfig.Speed);
						nmDensity.Value = Convert.ToInt32(_printerDriver.oPrinterConfig.Density);
						// The comparison is case-sensitive; cmdSpeichern_Click stores the flag
						// lowercased, as "true" or "false".
						cbSaveInPrinterMemory.Checked = _printerDriver.oPrinterConfig.SaveInPrinterMemory == "true";
					}
				}

				ShowAdvancedProperties();
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
				Cursor.Current = Cursors.Default;
				MessageBox.Show(LorbeLiaRes.MsgErrorPrinterSettingsRead, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		private void ShowAdvancedProperties()
		{
			//Print Advanced info
			FillAdvancedLabelProperties(SettingsProxy.GetInst().AdvancedLabelProperties_InDoc);
		}

		/// <summary>
		/// Shows each advanced label property as a row with its name and a value sub-item. The cast
		/// hands the list view the same list object, so GetAdvancedLabelProperties returns that
		/// object later.
		/// </summary>
		private void FillAdvancedLabelProperties(IEnumerable<strucAdvancedLabelProperties> printerAdvancedLabelProperties)
		{
			lvVariables.Items.Clear();
			lvVariables.AdvancedLabelPropertieses = (List<strucAdvancedLabelProperties>) printerAdvancedLabelProperties;

			foreach (var advancedLabelPropertie in printerAdvancedLabelProperties)
			{
				ListViewItem lvItem = new ListViewItem(advancedLabelPropertie.Name);
				System.Windows.Forms.ListViewItem.ListViewSubItem subItem = new System.Windows.Forms.ListViewItem.ListViewSubItem(lvItem, advancedLabelPropertie.Value);
				lvItem.SubItems.Add(subItem);
				lvVariables.Items.Add(lvItem);
			}
		}

	    private List<strucAdvancedLabelProperties> GetAdvancedLabelProperties()
	    {
		    return lvVariables.AdvancedLabelPropertieses;
	    }

	    /// <summary>
	    /// Stores print speed and density as strings, for example "50". The values go to the
	    /// document, together with the advanced label properties, when SavePrinterSettingsInDoc is
	    /// set, and otherwise to the driver's printer config with the SavePrinterSettings flag.
	    /// </summary>
	    private void SetOfflineSettings()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				if (SettingsProxy.GetInst().SavePrinterSettingsInDoc)
				{
					SettingsProxy.GetInst().Speed_InDoc = nmPrintSpeed.Value.ToString();
					SettingsProxy.GetInst().Density_InDoc = nmDensity.Value.ToString();
					SettingsProxy.GetInst().AdvancedLabelProperties_InDoc = GetAdvancedLabelProperties();
				}
				else
				{
					_printerDriver.SetPrinterConfig(
						   nmPrintSpeed.Value.ToString(),
						   nmDensity.Value.ToString(),
						   SettingsProxy.GetInst().SavePrinterSettings);
				}

				Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
				Cursor.Current = Cursors.Default;
				MessageBox.Show(LorbeLiaRes.MsgErrorPrinterSettingsSet, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}
		#endregion

		#region FUNCTION
		/// <summary>
		/// Hides the trigger button and sends a stop only to a connected printer. The print button
		/// is then enabled only when a current format exists.
		/// </summary>
		private void SendStopToPrinter()
		{
			btnTriggerPrint.Visible = false;

			if (_nwPrinterDriver != null)
			{
				if (_nwPrinterDriver.IsConnected) _nwPrinterDriver.SendStop();

				btnPrint.Enabled = _nwPrinterDriver.CurrentFormat != null && _nwPrinterDriver != null;
			}

		}
		#endregion

		#region SET DEFAULT
		/// <summary>
		/// Resets each parameter group whose checkbox is ticked; each checkbox is handled on its
		/// own. The special-parameters box resets four groups in turn. A factory restore is sent
		/// only after the user answers Yes. The final "OK!" box appears whatever was ticked.
		/// </summary>
		private void SetParamtersToDefault()
		{
			try
			{
				CheckConnection();

				if (!_nwPrinterDriver.IsConnected) return;

				bool allok = false;

				Cursor.Current = Cursors.WaitCursor;
				if (cbSetupParameter.Checked)
				{
					_nwPrinterDriver.SetDefaultPS();
					allok = true;
				}
				if (cbGeneralParamter.Checked)
				{
					_nwPrinterDriver.SetDefaultPG();
					allok = true;
				}
				if (cbTimingParamter.Checked)
				{
					_nwPrinterDriver.SetDefaultPT();
					allok = true;
				}
				if (cbSpezParameter.Checked)
				{
					_nwPrinterDriver.SetDefaultAT();
					_nwPrinterDriver.SetDefaultPA();
					_nwPrinterDriver.SetDefaultPO();
					_nwPrinterDriver.SetDefaultP7();
					allok = true;
				}
				//DeleteAllFormats
				if (cbDeleteAllFormats.Checked)
				{
					_nwPrinterDriver.SendMQ();
				}

				if (cbRestoreFactoryConfiguration.Checked)
				{
					if (
						MessageBox.Show(LorbeLiaRes.MsgRestoreFactory, Application.ProductName,
					   MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						_nwPrinterDriver.SendM();
					}
				}

				MessageBox.Show("OK!", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1);
				Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{

				Logger.Log(ex, "", this);
				Cursor = Cursors.Default;
				MessageBox.Show(LorbeLiaRes.MsgErrorPrinterSettingsSet, Application.ProductName,
					MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}
		#endregion

		#region GENERIC FUNCTION

		/// <summary>
		/// Rebuilds the connection only when it is down and earlier connection details exist. Type
		/// and string are read before DestroyConnection, so the same settings are reused. Failure
		/// is not reported here; callers check IsConnected afterwards.
		/// </summary>
		private void CheckConnection()
		{
			if (!_nwPrinterDriver.IsConnected && _nwPrinterDriver.PrinterCon != null)
			{
				string strConnectionType = _nwPrinterDriver.PrinterCon.ConnectionType;
				string strConnectionString = _nwPrinterDriver.PrinterCon.ConnectionString;

				_nwPrinterDriver.DestroyConnection();

				_nwPrinterDriver.CreateConnection(strConnectionType, strConnectionString);
			}
		}
		#endregion

		#region EVENTHANDLING 

		/// <summary>
		/// Refreshes the selected tab by index: 0 status, 1 preview, 2 formats and print count, 3
		/// printer settings, 4 advanced settings, 5 system variables and date table. Tab 3 needs
		/// manage rights, and tabs 4 and 5 need service rights.
		/// </summary>
		private void cmdAuslesen_Click(object sender, EventArgs e)
		{
            CheckConnection();

            if (tabControlNG.SelectedIndex == 0) ShowPrinterStatus();
			else if (tabControlNG.SelectedIndex == 1) ShowPreview();
			else if (tabControlNG.SelectedIndex == 2)
			{
				ShowFormats();
				UpdatePrintCount();
			}
			else if (tabControlNG.SelectedIndex == 3)
			{
				SendStopToPrinter();
				if (_bPwokManage)

				{
					SendStopToPrinter();
					ShowPrinterSettings();
				}
			}
			else if (tabControlNG.SelectedIndex == 4)
			{
				if (_bPwokService)
				{
					SendStopToPrinter();
					ShowAdvancedSettings();
				}
			}
			else if (tabControlNG.SelectedIndex == 5)
			{
				if (_bPwokService)
				{
					SendStopToPrinter();
					ShowSystemVariables();
					RefreshDateTables((int)nmWeek.Value);
				}
			}
		}

		/// <summary>
		/// Saves in a fixed order: offline and printer data with manage rights, then advanced
		/// settings and system variables with service rights. Without a connection, only the
		/// offline settings are saved.
		/// </summary>
		private void cmdSpeichern_Click(object sender, EventArgs e)
		{
            CheckConnection();

            if (_nwPrinterDriver.IsConnected)
			{
				if (_bPwokManage)
				{
					SetOfflineSettings();
					SetPrinterSettings();
				}

				if (_bPwokService)
				{
					// Stored as lowercase "true" or "false", the form that ShowOfflineSettings
					// compares against.
					SettingsProxy.GetInst().SaveInPrinterMemory = cbSaveInPrinterMemory.Checked.ToString().ToLower();
					SetAdvancedSettings();

					//Platzhalter bzw z.B. 7TageCode
                    SetSystemVariables();
				}
			}
			else
			{
				if (_bPwokManage) SetOfflineSettings();
			}
		}

        /// <summary>
        /// Writes the five common variables, then does a read-modify-write of the seven-day batch,
        /// time offset and audit code. Each reply is fetched fresh, fields 1 to 3 (or 1 to 2) are
        /// overwritten, and the array is sent back, so index 0 and any further fields keep the
        /// printer's values. A reply that is too short is skipped without sending.
        /// </summary>
        private void SetSystemVariables()
        {
            try
            {
                CheckConnection();

                if (!_nwPrinterDriver.IsConnected) return;

                Cursor.Current = Cursors.WaitCursor;

                _nwPrinterDriver.SetVO(1, txtCommonVariable1.Text);
                    CheckConnection();
                _nwPrinterDriver.SetVO(2, txtCommonVariable2.Text);
                    CheckConnection();
                _nwPrinterDriver.SetVO(3, txtCommonVariable3.Text);
                    CheckConnection();
                _nwPrinterDriver.SetVO(4, txtCommonVariable4.Text);
                    CheckConnection();
                _nwPrinterDriver.SetVO(5, txtCommonVariable5.Text);

                    CheckConnection();

                string[] sevenDayBatch = _nwPrinterDriver.RequestSevenDayBatch();
                if (sevenDayBatch.Length > 3)
                {
                    sevenDayBatch[1] = cboSevenDay.SelectedIndex.ToString();
                    sevenDayBatch[2] = nmSevenDayHour.Value.ToString();
                    sevenDayBatch[3] = nmSevenDayMinute.Value.ToString();
                    _nwPrinterDriver.SetSevenDayBatch(sevenDayBatch);
                }

                string[] timeOffset = _nwPrinterDriver.RequestTimeOffset();
                if (timeOffset.Length > 2)
                {
                    timeOffset[1] = nmTimeOffsetHour.Value.ToString();
                    timeOffset[2] = nmTimeOffsetMinute.Value.ToString();
                    _nwPrinterDriver.SetTimeOffset(timeOffset);
                }

                string[] auditCode = _nwPrinterDriver.RequestAuditCode();
                if (auditCode.Length > 3)
                {
                    auditCode[1] = txtAuditLine.Text;
                    auditCode[2] = txtAuditCustomer.Text;
                    auditCode[3] = txtAuditSite.Text;
                    _nwPrinterDriver.SetAuditCode(auditCode);
                }

                // The date table is saved last, after all printer writes in this method.
                SaveDateTable();

                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
                Cursor.Current = Cursors.Default;
                MessageBox.Show(LorbeLiaRes.MsgErrorPrinterSettingsSet, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

		private void cmdSchließen_Click(object sender, EventArgs e)
		{
		   Close();
		}

		/// <summary>
		/// Shows the status on load. For the TimeAndDate action, it opens the year tab of the
		/// common-variables page, or closes the form when service rights are missing.
		/// </summary>
		private void LorbeLiaForm_Load(object sender, EventArgs e)
		{
			ShowPrinterStatus();
            if (Action == PrinterAction.TimeAndDate)
			{
				tabControlNG.SelectedTab = this.tabCommonVariables;
				if (_bPwokService)
				{
                    tabCommon.SelectedTab = tabYear;
				}
				else
				{
                    Close();
				}
			}
		}

		/// <summary>
		/// Escape closes the form. Enter saves like the save button, but without the save-in-memory
		/// flag and system variables.
		/// </summary>
		private void NWPrinterForm_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.Escape)
				Close();
			else if (e.KeyData == Keys.Enter)
			{
				if (_bPwokManage)
				{
					SetOfflineSettings();
					SetPrinterSettings();
				}

				if (_bPwokService)
				{
					SetAdvancedSettings();
				}
			}
		}

		private void cmdStop_Click(object sender, EventArgs e)
		{
			SendStopToPrinter();
		}

		private void cmdPCTime_Click(object sender, EventArgs e)
		{
			try
			{
				// The range is widened (to the widest the control takes) before Now is assigned,
				// so a narrower MinDate or MaxDate does not throw on assignment.
				pickerTime.MinDate = System.Windows.Forms.DateTimePicker.MinimumDateTime;
				pickerTime.MaxDate = System.Windows.Forms.DateTimePicker.MaximumDateTime;
				pickerTime.Value = DateTime.Now;
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
			}
		}

		/// <summary>
		/// Uses the same range widening as cmdPCTime_Click; DateTime.Today is the current date at
		/// midnight.
		/// </summary>
		private void cmdPCDate_Click(object sender, EventArgs e)
		{
			try
			{
				pickerDate.MinDate = System.Windows.Forms.DateTimePicker.MinimumDateTime;
				pickerDate.MaxDate = System.Windows.Forms.DateTimePicker.MaximumDateTime;
				pickerDate.Value = DateTime.Today;
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "", this);
			}
		}

		private void cmdSetDefault_Click(object sender, EventArgs e)
		{
			SetParamtersToDefault();
		}

		private void LorbeLiaForm_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

		#endregion
	}
}
