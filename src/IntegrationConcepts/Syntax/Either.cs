using System;

namespace Integration.Concepts.Syntax
{
    /// <summary>
    /// Holds one of two values: the left one (the result) or the right one (the failure).
    /// </summary>
    public sealed class Either<TLeft, TRight>
    {
        private readonly TLeft left;
        private readonly TRight right;

        public Either(TLeft left)
        {
            this.left = left;
            IsLeft = true;
        }

        public Either(TRight right)
        {
            this.right = right;
            IsLeft = false;
        }

        public bool IsLeft { get; }

        public bool IsRight => !IsLeft;

        public TLeft Left => IsLeft ? left : throw new InvalidOperationException("Either holds its right value.");

        public TRight Right => IsRight ? right : throw new InvalidOperationException("Either holds its left value.");

        public TResult Match<TResult>(Func<TLeft, TResult> onLeft, Func<TRight, TResult> onRight)
        {
            return IsLeft ? onLeft(left) : onRight(right);
        }
    }
}
