/*
 * Reads a label's variables from a printer through an SLIcAPI instance, either one passed in or a
 * new one it creates. Variables wraps every listed variable as a VariableObject, Counters keeps
 * only counter-type variables, and LabelObjects joins the two lists. Each call queries the printer
 * again.
 */
using System.Collections.Generic;
using System.Linq;

namespace Quavedex.SLIcAPI.Variables
{
    public class Label
    {
        private readonly SLIcAPI _api;

        public Label()
        {
            _api = new SLIcAPI();
        }

        public Label(SLIcAPI api)
        {
            _api = api;
        }

        public IEnumerable<IVariable> LabelObjects()
        {
            var labelObjects = new List<IVariable>();
            // Variables come first, then counters. Variables does not filter by type, so a counter
            // returned by Variable_List can appear in both parts.
            labelObjects.AddRange(Variables().ToArray());
            labelObjects.AddRange(Counters().ToArray());
            return labelObjects;
        }
        public IEnumerable<CounterObject> Counters()
        {
            var counterVariables = new List<CounterObject>();

            try
            {
                // Any failure ends the loop and is logged; the counters found
                // so far are returned.
                foreach (var variableInfo in _api.Methods.Variable_List(SLIcAPI.VariableListMode.Format))
                {
                    var counterObject = _api.Methods.Variable_Get(variableInfo.Key);
                    if (counterObject.VariableInfo.VariableType == SLIcAPI.VariableType.Counter)
                        counterVariables.Add((CounterObject)counterObject);
                }   
            }
            catch (System.Exception ex)
            {
                Logger.Log(ex, "", this, Logger.LogType.Error);
            }
            
            return counterVariables;
        }

        public List<VariableObject> Variables()
        {
            var variables = new List<VariableObject>();

            try
            {
                foreach (var variableInfo in _api.Methods.Variable_List(SLIcAPI.VariableListMode.Format))
                {
                    // Uses Commands instead of Methods, which returns the reply message itself for
                    // VariableObject to parse.
                    var msg = _api.Commands.Variable_Get(variableInfo.Key, 4000);
                    var variable = new VariableObject(msg);
                    variables.Add(variable);
                }
            }
            catch (System.Exception ex)
            {
                // The first failure stops the loop; it is logged, and the variables read before it
                // are returned.
                Logger.Log(ex, "", this, Logger.LogType.Error);
            }
            
            return variables;
        }
    }
}
