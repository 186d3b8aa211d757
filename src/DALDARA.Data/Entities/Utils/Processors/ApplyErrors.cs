using System;

namespace DALDARA.Data.Entities.Utils.Processors
{
    /// <summary>
    /// Reasons given with a failed FunctionApplyResult.
    /// </summary>
    public static class ApplyErrors
    {
        public static string BlockIsOutOfRange() => "Блок данных выходит за границы файла";

        public static string WrongData() => "Некорректные данные функции";

        public static string UnknownError(Exception e) => $"Неизвестная ошибка: {e.Message}";
    }
}
