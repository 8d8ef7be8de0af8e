/*
 * Evaluates arithmetic text made of numbers, + - * / and parentheses in two passes. Infix2Postfix
 * runs a shunting-yard pass that turns the text into a postfix ArrayList. In that list numbers are
 * strings, operators are chars, and '#' marks a unary minus. Postfix2Double then walks the list
 * with a stack of doubles. CountExpression runs the two passes in that order and turns any
 * exception from either into CalculatorException. No state is shared between calls; each call
 * builds its own lists.
 */
using System.Collections;
using System.Threading;

namespace Autodesk.TELRETIA.Math.TELRETIACalculator
{
    /// <summary>
    /// Provides calculation of strings.
    /// </summary>
    /// <remarks>
    /// Takes strings as input and returns the evaluated double this string would describe.
    /// </remarks>
    public class Calculator
    {
        /// <summary>
        /// Returns 1 when the incoming operator s outranks the stack top f, so f must stay on the
        /// stack. That happens only when f is '+' or '-' and s is '*' or '/', or when f is '('.
        /// Every other pair gives -1, including equal ranks and '#'. So equal operators pop first
        /// and group left to right: "8-2-1" becomes 8 2 - 1 -, which is 5.
        /// </summary>
        private static int comparePrio(char f, char s)
        {
            switch (f)
            {
                //priority infix operators '+' lower priority than notation operators '*'
                case ('+'):
                    if (s == '*' || s == '/')
                    {
                        return 1;
                    }
                    break;
                case ('-'):
                    if (s == '*' || s == '/')
                    {
                        return 1;
                    }
                    break;
                case ('('):
                    return 1;
                case ('*'):
                    return -1;
                case ('/'):
                    return -1;
                default:
                    return -1;
            }
            return -1;
        }

        /// <summary>
        /// Numbers sit in the output as strings and operators as chars, so a non-char last item
        /// means an operand was just emitted. An empty list counts as no number, which lets a
        /// leading '-' become unary.
        /// </summary>
        private static bool isLastNumber(ArrayList list)
        {
            if (list.Count == 0)
            {
                return false;
            }

            if (list[list.Count - 1].GetType().Name == "Char")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the shunting yard algorithm to convert infix expressions to postfix expressions.
        /// </summary>
        /// <remarks>Converts infix expressions to postfix expressions then to a double while maintaining order of operations.</remarks>
        /// <param name="infix">The specified string.</param>
        /// <param name="separator">The decimal separator in the specified string.</param>
        /// <returns>An array representation of the original expression in a postfix notation.</returns>
        protected static ArrayList Infix2Postfix(string infix, string separator)
        {
            var output = new ArrayList();
            var opstack = new ArrayList();
            var tempstr = "";
            var previous = ' ';

            // Every separator becomes '.', which the digit case collects. Postfix2Double swaps it
            // back to the culture's separator before parsing.
            infix = infix.Replace(separator, ".");

            foreach (var current in infix)
            {
                switch (current)
                {
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                    case ',':
                    case '.':
                        // Spaces match no case and do not flush tempstr, so digits on both sides
                        // of a space join into one number: "1 2" reads as 12.
                        tempstr = tempstr + current;
                        break;
                    case '+':
                    case '-':
                    case '/':
                    case '*':
                        if (tempstr.Length > 0)
                        {
                            output.Add(tempstr);
                            tempstr = "";
                        }

                        // A minus on an empty stack is unary when no number came before it: "-5"
                        // emits 5 then '#', and the result is -5. After a number, as in "2-3", it
                        // is binary, and the empty stack needs no popping.
                        if (opstack.Count == 0 && current == '-')
                        {
                            if (!isLastNumber(output))
                            {
                                opstack.Add('#');
                                break;
                            }
                            opstack.Add(current);
                            break;
                        }
                        else if (current == '-' && "+-*/".IndexOf(previous) >= 0)
                        {
                            // A minus right after another operator is unary: "2*-3".
                            opstack.Add('#');
                            break;
                        }
                        else if (current == '-' && (char) opstack[opstack.Count - 1] == '(')
                        {
                            // Binary only when the minus does not follow "(" itself: "(3-2)".
                            if (previous != '(')
                            {
                                opstack.Add('-');
                                break;
                            }
                            opstack.Add('#');
                            break;
                        }
                        
                        if (opstack.Count > 0)
                        {

                            // An incoming operator that outranks the top is pushed straight on.
                            // Otherwise operators are popped to the output until a '(' or one that
                            // outranks it. In "2+3*4", '*' outranks '+', so the output is 2 3 4 *
                            // +, which gives 14.
                            if (comparePrio((char) opstack[opstack.Count - 1], current) > 0)
                            {
                                opstack.Add(current);
                                break;
                            }
                            while (opstack.Count > 0)
                            {
                                if ((char) opstack[opstack.Count - 1] == '(')
                                {
                                    if (current == ')')
                                    {
                                        opstack.RemoveAt(opstack.Count - 1);
                                    }
                                    break;
                                }
                                if (comparePrio((char) opstack[opstack.Count - 1], current) >= 1)
                                {
                                    break;
                                }
                                output.Add(opstack[opstack.Count - 1]);
                                opstack.RemoveAt(opstack.Count - 1);
                            }
                        }
                        opstack.Add(current);
                        break;
                    case '(':
                        if (tempstr.Length > 0)
                        {
                            output.Add(tempstr);
                            tempstr = "";
                        }
                        opstack.Add(current);
                        break;
                    case ')':
                        if (tempstr.Length > 0)
                        {
                            output.Add(tempstr);
                            tempstr = "";
                        }
                        // A ')' with no matching '(' empties the stack, and the next read uses
                        // index -1, which throws. CountExpression reports that as
                        // CalculatorException.
                        while ((char) opstack[opstack.Count - 1] != '(')
                        {
                            var op = (char) opstack[opstack.Count - 1];
                            opstack.RemoveAt(opstack.Count - 1);
                            output.Add(op);
                        }
                        opstack.RemoveAt(opstack.Count - 1);
                        break;
                }
                // Each break in the switch still reaches this line. Spaces never become previous,
                // so in "2* -3" the minus still sees '*' and is read as unary.
                if (current != ' ')
                    previous = current;
            }
            if (tempstr.Length > 0)
                output.Add(tempstr);
            // Operators still on the stack go to the output top first. For "2+3*4" that appends
            // '*' before '+'.
            while (opstack.Count > 0)
            {
                output.Add((char) opstack[opstack.Count - 1]);
                opstack.RemoveAt(opstack.Count - 1);
            }
            return output;
        }

        /// <summary>
        /// Use the reverse polish notation (RPN), the shunting yard results, and the postfix notation to do the maths.
        /// </summary>
        /// <remarks>Converts postfix expressions to the double they describe.</remarks>
        /// <param name="input">The array result of the shunting yard algorithm.</param>
        /// <param name="separator">The original decimal separator from the expression being calculated.</param>
        /// <returns>A double representation of the original expression.</returns>
        protected static double Postfix2Double(ArrayList input, string separator)
        {
            // Operand stack of doubles; each operator pops its operands from the end and pushes
            // its result.
            var results = new ArrayList();

            for (var i = 0; i < input.Count; i++)
            {
                // Chars are operators or '#'; strings are number text collected by Infix2Postfix.
                if (input[i].GetType().Name == "Char")
                {
                    switch (((char) input[i]))
                    {
                        case ',':
                            break;
                        case '.':
                            break;
                        case '+':
                        {
                            // The right operand is popped first because it was pushed last, so "8
                            // 2 /" gives 8/2, which is 4. An operator with too few operands reads
                            // index -1 and throws. Division by zero does not throw: double
                            // arithmetic yields an infinity or NaN instead.
                            var right = (double) results[results.Count - 1];
                            results.RemoveAt(results.Count - 1);

                            var left = (double) results[results.Count - 1];
                            results.RemoveAt(results.Count - 1);

                            results.Add(left + right);

                            break;
                        }
                        case '-':
                        {
                            var right = (double) results[results.Count - 1];
                            results.RemoveAt(results.Count - 1);

                            var left = (double) results[results.Count - 1];
                            results.RemoveAt(results.Count - 1);

                            results.Add(left - right);

                            break;
                        }
                        case '/':
                        {
                            var right = (double) results[results.Count - 1];
                            results.RemoveAt(results.Count - 1);

                            var left = (double) results[results.Count - 1];
                            results.RemoveAt(results.Count - 1);

                            results.Add(left / right);

                            break;
                        }
                        case '*':
                        {
                            var right = (double) results[results.Count - 1];
                            results.RemoveAt(results.Count - 1);

                            var left = (double) results[results.Count - 1];
                            results.RemoveAt(results.Count - 1);

                            results.Add(left * right);

                            break;
                        }
                        // '#' is unary minus and takes a single operand: "5 #" gives -5.
                        case '#':
                        {
                            var right = (double) results[results.Count - 1];
                            results.RemoveAt(results.Count - 1);
                            
                            results.Add(-right);

                            break;
                        }
                    }
                }
                else
                {
                    // Turns '.' into the current culture's currency decimal separator, because
                    // double.Parse reads the text with the current culture. The rewritten text is
                    // stored back into input, so the caller's list is changed afterwards.
                    input[i] = ((string) input[i]).Replace(".", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                    var numb = double.Parse((string) input[i]);
                    results.Add(numb);
                }
            }

            // The result is the bottom entry of the stack. An empty expression throws here. If
            // numbers are left without an operator, only the first one is returned.
            return (double)results[0];
        }

        /// <summary>
        /// Takes in an expression and converts it using the Shunt Yard Algorithm and RPN.
        /// </summary>
        /// <remarks>Converts a double string value.</remarks>
        /// <param name="expr">The specified string.</param>
        /// <param name="separator">The decimal separator in the specified string.</param>
        /// <returns>A double representation of the original expression.</returns>
        public static double CountExpression(string expr, string separator)
        {
            var array_expr = new ArrayList();
            double results = 0;

            // Any exception from either pass is replaced by CalculatorException, and the original
            // exception is not kept as its inner exception.
            try
            {
                array_expr = Infix2Postfix(expr, separator);
                results = Postfix2Double(array_expr, separator);
            }
            catch (System.Exception)
            {
                throw new CalculatorException();
            }

            return results;
        }
    }
}
