/*
 * Builds the local schema from an empty database. Up creates Orders, then Payments with a nullable
 * foreign key to Orders and an index on it. Down drops both in reverse order. The migration id
 * records this step in the history table, so it is applied only once per database.
 */
using Elvelix.Data.Context;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Elvelix.Data.Migrations;

/// <summary>Creates the Orders and Payments tables that LocalStorageService.Migrate() applies.</summary>
[DbContext(typeof(LocalStorageDbContext))]
[Migration("20250101000000_InitialCreate")]
public class InitialCreate : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // SQLite has no Guid, bool or date type, so Guids and dates are stored as TEXT and
        // booleans as INTEGER 0 or 1.
        migrationBuilder.CreateTable(
            name: "Orders",
            columns: table => new
            {
                OrderId = table.Column<Guid>(type: "TEXT", nullable: false),
                OrderData = table.Column<byte[]>(type: "BLOB", nullable: true),
                OrderLines = table.Column<byte[]>(type: "BLOB", nullable: true),
                PostedToCloud = table.Column<bool>(type: "INTEGER", nullable: false)
            },
            constraints: table => table.PrimaryKey("PK_Orders", x => x.OrderId));

        migrationBuilder.CreateTable(
            name: "Payments",
            columns: table => new
            {
                CorrelationId = table.Column<Guid>(type: "TEXT", nullable: false),
                OrderId = table.Column<Guid>(type: "TEXT", nullable: true),
                PaymentData = table.Column<byte[]>(type: "BLOB", nullable: true),
                Amount = table.Column<double>(type: "REAL", nullable: false),
                Status = table.Column<int>(type: "INTEGER", nullable: false),
                CreatedAt = table.Column<DateTime>(type: "TEXT", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_Payments", x => x.CorrelationId);
                // The key column is nullable, so a payment row may exist with no order. When set,
                // it must match an existing Orders.OrderId.
                table.ForeignKey("FK_Payments_Orders_OrderId", x => x.OrderId, "Orders", "OrderId");
            });

        migrationBuilder.CreateIndex("IX_Payments_OrderId", "Payments", "OrderId");
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Payments is dropped first because its foreign key refers to Orders; dropping Orders
        // first would break that constraint.
        migrationBuilder.DropTable("Payments");
        migrationBuilder.DropTable("Orders");
    }
}
