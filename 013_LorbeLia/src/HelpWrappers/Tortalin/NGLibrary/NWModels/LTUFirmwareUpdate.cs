/*
 * Sends two sections of a binary file to a device over an already open serial port, using short
 * text commands that the device answers with byte 6 (ACK). Update reads a 16-byte header, wakes
 * the device with repeated <B>, sends <E>, then Envia_Firmware cuts each section into packets of
 * up to 4096 bytes, each announced and sent by Envia_Paquete and committed by Envia_Programar.
 * Envia_Fin sends <X> and reads a status reply, and Comprueba_Maquina may then store the marker
 * type. After <E>, replies are collected by Sp1_DataReceived into _bufrec, and the wait loops poll
 * _nbuf with Application.DoEvents until it changes or a timeout passes.
 */
using System;
using System.IO;
using System.IO.Ports;

using System.Windows.Forms;

namespace LorbeLia.HelpWrappers.Tortalin.NGLibrary.NWModels
{
    public class LTUFirmwareUpdate
    {
        /// <summary>
        /// Packet size in bytes; each section is cut into full packets of this size plus one
        /// shorter tail.
        /// </summary>
        private const int TAM_PAQ = 4096;
        private readonly byte[] _buffer = new byte[TAM_PAQ];
        /// <summary>
        /// Receive buffer filled by Sp1_DataReceived; the wait loops only look at its latest byte,
        /// _bufrec[_nbuf - 1].
        /// </summary>
        private readonly byte[] _bufrec = new byte[1000];
        private SerialPort _sP1 = new SerialPort();
        /// <summary>
        /// Values sent by Comprueba_Maquina, indexed by TipoMarcador, which must therefore be 0 to
        /// 4.
        /// </summary>
        private readonly string[] _stipoMarcador = { "14", "16", "15", "17", "18"};
        public static byte TipoMarcador;

        private int _address;
        private int _addressP;
        /// <summary>
        /// From the file header: _b1 is the file offset where section 2 starts, so section 1 spans
        /// offsets 16384 up to _b1; _b2 is the byte length of section 2.
        /// </summary>
        private long _b1, _b2;
        private long _dt;
        private bool _error;

        private FileStream _f;
        private bool _hardwaretest;
        /// <summary>
        /// Count of received bytes and next write index in _bufrec; _temp snapshots it before a
        /// command, so a change means a reply arrived.
        /// </summary>
        private ushort _nbuf;
        private int _numP;
        private long _sizeF;
        private int _tamU;
        private int _temp;

        public bool Update(string fileName, SerialPort comport)
        {
            if (!comport.IsOpen) return false;
            _sP1 = comport;
            var bs = new byte[16];
            _f = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            try
            {
            _f.Read(bs, 0, 16);
            // Bytes 0-3 and 4-7 are read as little-endian 32-bit values, e.g. bytes 10 67 00 00
            // (hex) give 0x6710 = 26384.
            _b1 = ((long)(bs[3]) << 24);
            _b1 |= ((long)bs[2] << 16);
            _b1 |= ((long)(bs[1]) << 8);
            _b1 |= (bs[0]);
            _b2 = ((long)bs[7] << 24);
            _b2 |= ((long)(bs[6]) << 16);
            _b2 |= ((long)bs[5] << 8);
            _b2 |= bs[4];
            
            _sP1.ReadExisting();
            _sP1.Write("<ZR><B>");    
            byte bNack = 0;
            // Up to 10 tries of <B>, each waiting 50 ms for ACK; setting bNack to 20 leaves the
            // loop and lets the check below tell success from ten misses.
            _sP1.ReadTimeout = 50;
            do
            {
                _sP1.Write("<B>");                
                bNack++;
                if (LlegaAck())
                    bNack = 20;
            } while (bNack < 10);
            if (bNack == 10)
            {
                _f.Close();
                return false;
            }
            _nbuf = 0;
            _temp = 0;
            // From here replies are gathered by the event handler rather than read directly.
            _sP1.DataReceived += Sp1_DataReceived;
            _dt = Environment.TickCount;
            _sP1.Write("<E>");
            // DoEvents keeps the form responsive while the handler, on the serial port's event
            // thread, advances _nbuf.
            do
            {
                Application.DoEvents();
            } while (_nbuf == _temp && Environment.TickCount - _dt < 10000);
            
            // Fails when nothing arrived within 10 s or the last byte received is not ACK.
            if (_nbuf == _temp || _bufrec[_nbuf -1]!=6)
            {
                _f.Close();
                return false;
            }
            // With _b1 = 26384, section 1 is 10000 bytes: two 4096-byte packets and a 1808-byte
            // tail.
            _sizeF = _b1 - 16384;
            _numP = (int) (_sizeF / TAM_PAQ);
            _tamU = (int) (_sizeF % TAM_PAQ);
            Envia_Firmware();
            Envia_Fin();
            // A test machine reported by Envia_Fin skips the marker check.
            if (!_hardwaretest)
                Comprueba_Maquina();
            // Closes the caller's port here; the earlier false returns leave it open.
            _sP1.Close();
            return !_error;
            }
            finally
            {
                _f.Close();
                // Runs on every exit path; removing a handler that Envia_Fin already removed has
                // no effect.
                _sP1.DataReceived -= Sp1_DataReceived;
            }
        }
        private void Envia_Fin()
        {
            _hardwaretest = false;
            if (!_error)
            {
                _temp = _nbuf;
                _dt = Environment.TickCount;
                _sP1.Write("<X>");
                do
                {
                    Application.DoEvents();
                } while (_nbuf == _temp && Environment.TickCount - _dt < 15000);
                if (_nbuf == _temp || _bufrec[_nbuf - 1] != 6)
                {
                    _sP1.DataReceived -= Sp1_DataReceived;
                    _error = true;
                    return;
                }

                // Removed so that ReadLine below receives the reply bytes instead of the event
                // handler.
                _sP1.DataReceived -= Sp1_DataReceived;

                System.Threading.Thread.Sleep(1000);
                _sP1.ReadTimeout = 12000;
                _sP1.Write("C11"); //Es la consulta
                // ReadLine stops at '>', so a reply like <0,5,0,0 splits on commas with the status
                // in field 1.
                _sP1.NewLine = ">";
                string consulta;
                try
                {
                    consulta = _sP1.ReadLine();
                }
                catch
                {
                    // A read timeout is treated as the success reply, status 5.
                    consulta = "<0,5,0,0>";
                }

                string[] ss = consulta.Split(',');
                // Status 5 means done, 99 marks a test machine, and anything else sets _error.
                if (ss[1] == "5") //bien
                    return;
                if (ss[1] == "99") //Maquina test
                {
                    _hardwaretest = true;
                }
                else
                    _error = true;
            }
        }
        private void Envia_Firmware()
        {            
            _error = false;
            _addressP = 0;
            // Device addresses start at 0 for each section, while file offsets start at 16384;
            // with 10000 bytes the P commands use 0, 4096 and 8192.
            if (_numP != 0)
            {
                _sP1.ReadTimeout = 100;
                for (var i = 0; i < _numP; i++)
                {
                    _address = 16384 + i * TAM_PAQ;
                    _f.Seek(_address, SeekOrigin.Begin);
                    _f.Read(_buffer, 0, TAM_PAQ);
                    if (!Envia_Paquete(TAM_PAQ, 1))
                    {
                        _f.Close();
                        _error = true;
                        return;
                    }
                    if (!Envia_Programar(_addressP, 1))
                    {
                        _f.Close();
                        _error = true;
                        return;
                    }
                    _addressP += TAM_PAQ;
                }
            }
            if (_tamU != 0)
            {
                _address = 16384 + _numP * TAM_PAQ;
                _f.Seek(_address, SeekOrigin.Begin);
                _f.Read(_buffer, 0, _tamU);
                if (!Envia_Paquete(_tamU, 1))
                {
                    _f.Close();
                    _error = true;
                    return;
                }
                if (!Envia_Programar(_addressP, 1))
                {
                    _f.Close();
                    _error = true;
                    return;
                }
            }
            //Programar Bservice
            _sizeF = _b2;
            // Section 2 is read from file offset _b1, restarts device addressing at 0 and uses the
            // lowercase commands.
            _numP = (int) (_sizeF / TAM_PAQ);
            _tamU = (int) (_sizeF % TAM_PAQ);
            _addressP = 0;
            if (_numP != 0)
            {
                for (var i = 0; i < _numP; i++)
                {
                    _address = (int) _b1 + i * TAM_PAQ;
                    _f.Seek(_address, SeekOrigin.Begin);
                    _f.Read(_buffer, 0, TAM_PAQ);
                    if (!Envia_Paquete(TAM_PAQ, 2))
                    {
                        _f.Close();
                        _error = true;
                        return;
                    }
                    if (!Envia_Programar(_addressP, 2))
                    {
                        _f.Close();
                        _error = true;
                        return;
                    }
                    _addressP += TAM_PAQ;
                }
            }
            if (_tamU != 0)
            {
                _address = (int) _b1 + _numP * TAM_PAQ;
                _f.Seek(_address, SeekOrigin.Begin);
                _f.Read(_buffer, 0, _tamU);
                if (!Envia_Paquete(_tamU, 2))
                {
                    _f.Close();
                    _error = true;
                    return;
                }
                if (!Envia_Programar(_addressP, 2))
                {
                    _f.Close();
                    _error = true;
                    return;
                }
            }
            _f.Close();
        }

        /// <summary>
        /// Uppercase "P" targets section 1 and lowercase "p" targets section 2. This wait gives up
        /// after 10 s if no byte arrives.
        /// </summary>
        private bool Envia_Programar(int dir, byte cual)
        {
            _temp = _nbuf;
            if (cual!=1)
                _sP1.Write("<p," + dir + ">");
            else
                _sP1.Write("<P," + dir + ">");
            _dt = Environment.TickCount;
            do
            {
                Application.DoEvents();
            } while (_nbuf == _temp && Environment.TickCount - _dt < 10000);
            // Succeeds only if a new byte arrived and the latest one is ACK.
            if (_nbuf != _temp && _bufrec[_nbuf - 1] == 6) return true;
            return false;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="tam"></param>
        /// <param name="cual">1 es disp y 2 es Bservice</param>
        /// <returns></returns>
        private bool Envia_Paquete(int tam, byte cual)
        {
            // The length is announced with <L,n> or <l,n>, and ACK is awaited before any data is
            // sent.
            _temp = _nbuf;
            _dt = Environment.TickCount;
            string t = tam.ToString();
            if (cual != 1)
                _sP1.Write("<l," + t + ">");
            else
                _sP1.Write("<L," + t + ">");

            do
            {
                Application.DoEvents();
            } while (_nbuf == _temp && Environment.TickCount - _dt < 10000);
            if (_nbuf == _temp || _bufrec[_nbuf - 1] != 6) return false;

            // Checksum is the byte sum modulo 256, e.g. 200 + 100 gives 44, and is sent as one
            // byte after the data.
            byte c = 0;
            for (var n = 0; n < tam; n++)
                c += _buffer[n];
            // Snapshot taken before writing, so an ACK arriving during the write is still seen.
            _temp = _nbuf;
            _sP1.Write(_buffer, 0, tam);
            _sP1.Write(new byte[] {c}, 0, 1);
            _dt = Environment.TickCount;
            do
            {
                Application.DoEvents();
            } while (_nbuf == _temp && Environment.TickCount - _dt < 10000);
            if (_nbuf != _temp && _bufrec[_nbuf - 1] == 6) return true;
            return false;
        }

        /// <summary>
        /// Reads every waiting byte and stores each at _nbuf. _bufrec holds 1000 bytes; when it is
        /// full, the last byte moves to the start and storing goes on after it.
        /// </summary>
        private void Sp1_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            while (_sP1.BytesToRead > 0)
            {
                if (_nbuf == _bufrec.Length)
                {
                    // Copying the newest byte to index 0 keeps _bufrec[_nbuf - 1] pointing at the
                    // latest byte after the wrap.
                    _bufrec[0] = _bufrec[_nbuf - 1];
                    _nbuf = 1;
                }
                _bufrec[_nbuf] = (byte)_sP1.ReadByte();
                ++_nbuf;
            }
        }

        private void Comprueba_Maquina()
        {
            // Asks with <PMO> and reads up to '>'; a timeout falls back to <1,0, whose field 1 is
            // 0, so the marker type gets written.
            _sP1.ReadTimeout = 500;            
            _sP1.ReadExisting();
            _sP1.Write("<PMO>");
            _sP1.NewLine = ">";
            string consulta;
            try
            {
                consulta = _sP1.ReadLine();
            }
            catch
            {
                consulta = "<1,0";
            }

            string[] ss = consulta.Split(',');
            //0 sin definir 255 error de lectura EEprom
            if (ss[1] == "255" || ss[1] == "0")
               //Guardar TipoMarcador
            {
                // E.g. TipoMarcador 2 sends <PMI,1,15>, followed by <ZR>.
                _sP1.Write("<PMI,1," + _stipoMarcador[TipoMarcador] + ">");
                _sP1.Write("<ZR>");
            }
        }

        private bool LlegaAck()
        {
            // LeeByte turns a timeout or any read exception into 0, which counts as no ACK.
            if (LeeByte() == 6) return true;
            return false;
        }

        private int LeeByte()
        {
            try
            {
                return _sP1.ReadByte();
            }
            catch
            {
                return 0; //no he recibido ack
            }
        }
    }
}
