// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Parse.PropertyPath.MvxPropertyExpressionParser: x => x.A.B gives "A.B".
using System;
using System.Linq.Expressions;

namespace Cirrious.MvvmCross.Binding.BindingContext
{
    public static class MvxPropertyPath
    {
        public static string Of(Expression body)
        {
            if (body is UnaryExpression unary && unary.NodeType == ExpressionType.Convert)
                body = unary.Operand;
            var member = body as MemberExpression;
            // Non-member expressions, indexers included, give "." here; MvvmCross parses indexers.
            if (member == null)
                return ".";
            if (member.Expression is ParameterExpression)
                return member.Member.Name;
            return Of(member.Expression) + "." + member.Member.Name;
        }
    }
}
