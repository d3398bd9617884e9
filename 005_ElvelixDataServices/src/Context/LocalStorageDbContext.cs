/*
 * Entity Framework Core context with the Orders and Payments sets. It points SQLite at a file path
 * fixed once in the constructor.
 */
using Microsoft.EntityFrameworkCore;
using Elvelix.Data.Model;

namespace Elvelix.Data.Context;

/// <summary>
/// SQLite store of offline orders and payments. Without a path the database is
/// %LOCALAPPDATA%/ElvelixPOS/LocalStorage.db.
/// </summary>
public class LocalStorageDbContext : DbContext
{
    private readonly string _dbPath;

    public LocalStorageDbContext() : this(null) { }

    public LocalStorageDbContext(string? dbPath)
    {
        if (dbPath == null)
        {
            var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ElvelixPOS");
            // SQLite will not create a missing folder for its file. CreateDirectory does nothing
            // when the folder already exists.
            Directory.CreateDirectory(dir);
            dbPath = Path.Combine(dir, "LocalStorage.db");
        }
        _dbPath = dbPath;
    }

    public DbSet<LocalOrder> Orders { get; set; }
    public DbSet<LocalPayment> Payments { get; set; }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        => optionsBuilder.UseSqlite($"Data Source={_dbPath}");
}
