namespace Zenvavan.Operation
{
    public interface IOperation<T>
    {
        T Execute();
    }

    public interface IOperator
    {
        void RunOperation<T>(IOperation<T> operation, out T result);
    }

    public class Operator : IOperator
    {
        public void RunOperation<T>(IOperation<T> operation, out T result) => result = operation.Execute();
    }
}
