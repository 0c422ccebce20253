using Xunit;

namespace Welririx.Tests
{
    // Placeholder: proves the test chain (Mono, Npgsql, test database) works. Replace with real tests.
    [Collection("db")]
    public class SmokeTests
    {
        readonly TestDatabase db;
        public SmokeTests(TestDatabase db) { this.db = db; }

        [Fact]
        public void DatabaseAnswers()
        {
            using (var conn = db.Open())
            using (var cmd = new Npgsql.NpgsqlCommand("select 1", conn))
                Assert.Equal(1, (int)cmd.ExecuteScalar());
        }
    }
}
