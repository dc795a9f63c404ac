/*
 * Carries a typed result value together with a numeric return code and a message.
 */
namespace Obvaria.Core.DataProvider.Data
{
    public class DataResponse<T>
    {
        public int CodigoRetorno { get; set; }
        public string Mensaje { get; set; }
        public T Valor { get; set; }

        public DataResponse()
        {

        }
    }
}
