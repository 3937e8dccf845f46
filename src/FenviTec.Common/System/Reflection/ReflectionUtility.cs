using System;
using System.Linq.Expressions;

namespace FenviTec.Common.System.Reflection
{
    /// <summary>
    /// Reflection helpers.
    /// </summary>
    public static class ReflectionUtility
    {
        /// <summary>
        /// Returns the name of the property or field that the expression reads, e.g. "ProductID" for i => i.ProductID,
        /// so that names used in filter and sort expressions are checked by the compiler.
        /// </summary>
        /// <typeparam name="T">The type that declares the member.</typeparam>
        /// <typeparam name="TProperty">The type of the member.</typeparam>
        /// <param name="expression">An expression reading one member of <typeparamref name="T"/>.</param>
        /// <returns>The member name.</returns>
        /// <exception cref="ArgumentNullException">The expression is null.</exception>
        /// <exception cref="ArgumentException">The expression does not read a member.</exception>
        public static string GetPropertyName<T, TProperty>(Expression<Func<T, TProperty>> expression)
        {
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }

            var body = expression.Body;

            // A member of another type than TProperty (e.g. an enum or a value type boxed to object) comes wrapped in a Convert.
            var unary = body as UnaryExpression;
            if (unary != null &&
                (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
            {
                body = unary.Operand;
            }

            var member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression must read a property or field, e.g. i => i.Name.", "expression");
            }

            return member.Member.Name;
        }
    }
}
