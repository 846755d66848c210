/*
 * Merges each person's PIN from SAT_Persona, KIM_Persona and ACC_Persona into PAC_Persona.PIN.
 * EjecutarCodigoPRE reads the three sources with raw SQL and picks one PIN per person, preferring
 * SAT, then KIM, then ACC. Conflicts between sources, and PINs already given to another person,
 * are reported through _ListaMensajes. The chosen PINs are kept in _ListaPins, so
 * EjecutarCodigoPOST must run on the same instance after PRE to write them through the mapped
 * entity.
 */
using BD;
using System.Collections.Generic;
using System.Linq;

namespace InterfazBD.Clases.Acciones_ActualizacionBD
{
    /// <summary>
    /// Unificar los pines de SAT_Persona, KIM_Persona y ACC_Persona en PAC_Persona
    /// </summary>
    public class ComprobarActualizacionV5 : ComprobarBD
    {
        public override int Version => 4;

        /// <summary>
        /// Maps person ID to the chosen PIN; filled in PRE and read in POST.
        /// </summary>
        private Dictionary<int, string> _ListaPins = new Dictionary<int, string>();

        public override void EjecutarCodigoPRE(BDDataContext DC)
        {
            var lPersonas = DC.ExecuteQuery<int>("SELECT ID FROM PAC_Persona").ToList();

            foreach (int IDPersona in lPersonas)
            {
                string pinSAT = null;
                string pinKim = null;
                string pinACC = null;
                string pin;

                #region PAC_SAT_Persona
                try
                {
                    var lPinSAT = DC.ExecuteQuery<string>("SELECT Codigo FROM SAT_Persona WHERE IDPersona = {0}", IDPersona).ToList();
                    if (lPinSAT.Count > 0)
                    {
                        // Only the first row is used, and a value of exactly four spaces counts as
                        // no PIN.
                        if (lPinSAT[0] != "    ")
                        {
                            pinSAT = lPinSAT[0];
                        }
                    }
                }
                catch
                {
                    //Puede petar porque no exista la tabla y podemos ignorarlo
                }

                #endregion

                #region PAC_KIM_Persona
                try
                {
                    var lPinKIM = DC.ExecuteQuery<string>("SELECT Pin FROM KIM_Persona WHERE IDPersona = {0}", IDPersona).ToList();
                    if (lPinKIM.Count > 0)
                    {
                        if (lPinKIM[0] != "    ")
                        {
                            pinKim = lPinKIM[0];
                        }
                    }
                }
                catch
                {
                    //Puede petar porque no exista la tabla y podemos ignorarlo
                }
                #endregion

                #region ACC_Persona
                try
                {
                    var lPinACC = DC.ExecuteQuery<string>("SELECT PIN FROM ACC_Persona WHERE IDPersona = {0}", IDPersona).ToList();
                    if (lPinACC.Count > 0)
                    {
                        if (lPinACC[0] != "    ")
                        {
                            pinACC = lPinACC[0];
                        }
                    }
                }
                catch
                {
                    //Puede petar porque no exista la tabla y podemos ignorarlo
                }
                #endregion

                // People with no PIN in any source are not added to _ListaPins, and POST leaves
                // their PIN unchanged.
                if (pinSAT != null || pinKim != null || pinACC != null)
                {
                    string nombre = DC.ExecuteQuery<string>("SELECT NombreCompleto FROM PAC_Persona WHERE ID = {0}", IDPersona).FirstOrDefault();

                    if (!string.IsNullOrEmpty(pinSAT))
                    {

                        // SAT PINs shorter than 4 characters are left-padded with zeros: "7"
                        // becomes "000" + "7" = "0007".
                        if (pinSAT.Length < 4) { pinSAT = "0000".Substring(0, 4 - pinSAT.Length) + pinSAT; }

                        pin = pinSAT;

                        // When a KIM PIN exists, the ACC PIN is not compared with the SAT PIN.
                        if (!string.IsNullOrEmpty(pinKim))
                        {
                            if (pinKim != pinSAT) { _ListaMensajes.Add(Properties.Resources.PinMultiple + ": " + nombre + Properties.Resources.VariosPinsAsignados + pinSAT); }
                        }
                        else if (!string.IsNullOrEmpty(pinACC) && pinACC != pinSAT)
                        {
                            _ListaMensajes.Add(Properties.Resources.PinMultiple + ": " + nombre + Properties.Resources.VariosPinsAsignados + pinSAT);
                        }


                    }
                    else if (!string.IsNullOrEmpty(pinKim))
                    {
                        pin = pinKim;

                        // This message is added whenever an ACC PIN exists, without comparing it
                        // to pinKim.
                        if (!string.IsNullOrEmpty(pinACC))
                        {
                            _ListaMensajes.Add(Properties.Resources.PinMultiple + ": " + nombre + Properties.Resources.VariosPinsAsignados + pinKim);
                        }
                    }
                    else
                    {
                        pin = pinACC;
                    }

                    // The check only covers people processed earlier in this loop. If person 5
                    // already has "1234" and person 9 also gets "1234", a message names person 5,
                    // and person 9 still keeps the PIN.
                    if (_ListaPins.ContainsValue(pin))
                    {
                        string sNombreViejo = DC.ExecuteQuery<string>("SELECT NombreCompleto FROM PAC_Persona WHERE ID = {0}", _ListaPins.First(x => x.Value == pin).Key).FirstOrDefault();
                        _ListaMensajes.Add(Properties.Resources.PinRepetido + ": " + nombre + Properties.Resources.PinAsignado + pin + Properties.Resources.PinEstabaAsignadoA + sNombreViejo);
                    }

                    _ListaPins[IDPersona] = pin;
                }

            }
        }

        public override void EjecutarCodigoPOST(BDDataContext DC)
        {
            foreach(var pin in _ListaPins)
            {
                // A person who no longer exists is skipped.
                var persona = DC.PAC_Personas.FirstOrDefault(x => x.ID == pin.Key);
                if (persona != null) persona.PIN = pin.Value;
            }

            // Changes are submitted only when at least one PIN was collected.
            if (_ListaPins.Count > 0) DC.SubmitChanges();
        }
    }
}
