/*
 * Evaluates a formula string by turning each × into * and reading the result from a ScriptCalc.
 * The attached handler leaves Accept at 0, so any name or function call in the formula throws.
 */
using System;


namespace Alvorio.ZTB.QingBiao.DQImplementation._243
{
    public class BiaoJiaCalc
    {
        protected ScriptCalc awk;

        public BiaoJiaCalc()
        {
            awk = new ScriptCalc();

            awk.Variable += new ScriptCalc.VariableEventHandler(awk_Variable);
        }

        public void awk_Variable(ref string Variable, ref decimal Value, ref decimal Accept)
        {

        }

        public virtual decimal GetValue(string Formula)
        {
            string formula = Formula;

            formula = formula.Replace("×", "*");

            awk.L =formula;

            return awk.Val;
        }
    }
}
